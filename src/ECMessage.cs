/*
 * Shows a message in a borderless window at the given screen position, 360 wide and as tall as its
 * wrapped text, owned by the game window.
 */
using System.Windows;
using System.Windows.Controls;

namespace NewEC
{
    /// <summary>
    /// A borderless message at a given place on the screen, owned by the game window; a click
    /// closes it.
    /// </summary>
    public static class ECMessage
    {
        public static void Show(string message, double left, double top)
        {
            var window = new Window
            {
                Owner = Activator.Instance.GameWindow,
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.Manual,
                Left = left,
                Top = top,
                Width = 360,
                SizeToContent = SizeToContent.Height,
                Content = new TextBlock
                {
                    Text = message,
                    FontSize = 28,
                    TextWrapping = TextWrapping.Wrap,
                    Margin = new Thickness(10)
                }
            };
            // The window has no title bar, so this click handler is the mouse's way to close it.
            window.MouseLeftButtonDown += (s, e) => window.Close();
            // Modal, so the caller waits here until the player clicks the message away.
            window.ShowDialog();
        }
    }
}
