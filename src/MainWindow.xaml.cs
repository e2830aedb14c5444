/*
 * Status window whose text and progress bar the App updates; long text shrinks its font to fit.
 */
using System.Windows;

namespace LdtMerge
{
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        public void UpdateStatus(string message)
        {
            StatusText.Text = message;            
            AdjustFontSize();
        }

        /// <summary>
        /// Lowers the font one point at a time while the text is taller than 350 units, stopping at
        /// 16; the reduced size carries over to later messages.
        /// </summary>
        private void AdjustFontSize()
        {
            // ActualHeight changes only at the next layout pass, so the new text is measured here.
            StatusText.Measure(new Size(StatusText.ActualWidth, double.PositiveInfinity));
            while (StatusText.DesiredSize.Height > 350 && StatusText.FontSize > 16)
            {
                StatusText.FontSize -= 1;
                StatusText.Measure(new Size(StatusText.ActualWidth, double.PositiveInfinity)); // Neuberechnung der Höhe
            }
        }

        public void SetProgressIndeterminate(bool isIndeterminate)
        {
            ProgressBar.IsIndeterminate = isIndeterminate;
        }
    }
}
