using System.Windows;

namespace NewEC
{
    /// <summary>
    /// Message boxes centred over their owner window.
    /// </summary>
    public static class CenteredMessage
    {
        public static void ShowErrorMessage(string message, Window owner)
        {
            MessageBox.Show(owner, message, owner.Title, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        // Yes gives true, No false
        public static bool? ShowYesNoMessage(string message, Window owner)
        {
            return MessageBox.Show(owner, message, owner.Title, MessageBoxButton.YesNo, MessageBoxImage.Question)
                == MessageBoxResult.Yes;
        }
    }
}
