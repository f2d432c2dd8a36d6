using System.Windows;

namespace NewEC
{
    /// <summary>
    /// Asks for the name of a configuration to save.
    /// </summary>
    public partial class SaveConfigurationDialog : Window
    {
        /// <summary>
        /// The name on OK; null on Cancel or close.
        /// </summary>
        public static string Result { get; private set; }

        public SaveConfigurationDialog()
        {
            Result = null;
            InitializeComponent();
        }

        private void OnClickOk(object sender, RoutedEventArgs e)
        {
            Result = tbName.Text;
            Close();
        }
    }
}
