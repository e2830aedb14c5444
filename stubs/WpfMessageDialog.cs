/*
 * Stand-in for the third-party LGSN.WpfMessageDialog library, which no package registry serves.
 * It holds only the members App calls and hands them on to WPF's MessageBox, so the user's real
 * answer comes back; the title bar type has no look of its own here.
 */
using System.Windows;

namespace LGSN.WpfMessageDialog
{
    public enum TitleBarType
    {
        Orange
    }

    public static class MessageDialog
    {
        public static MessageBoxResult Show(string message, string title, MessageBoxButton button, TitleBarType titleBarType)
        {
            return MessageBox.Show(message, title, button);
        }
    }
}
