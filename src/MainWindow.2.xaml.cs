/*
 * Status window used during startup; App calls its two setters through the dispatcher to show text
 * and toggle the progress bar.
 */
using System.Windows;

namespace LdtMerge;

/// <summary>
/// Interaction logic for MainWindow.xaml
/// </summary>
public partial class MainWindow : Window
{
    public MainWindow()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Touches WPF controls, so it must run on the UI thread.
    /// </summary>
    public void UpdateStatus(string message)
    {
        StatusText.Text = message;
    }

    public void SetProgressIndeterminate(bool isIndeterminate)
    {
        ProgressBar.IsIndeterminate = isIndeterminate;
    }
}
