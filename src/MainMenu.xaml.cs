using System.Windows;

namespace NewEC
{
    /// <summary>
    /// Starts a new game or loads a saved configuration; shown again when the game window closes.
    /// </summary>
    public partial class MainMenu : Window
    {
        public MainMenu()
        {
            InitializeComponent();
            RefreshConfigurations();
        }

        private void RefreshConfigurations()
        {
            lbConfigurations.ItemsSource = DataManager.GetConfigurationNames();
        }

        private void StartGame(string configName)
        {
            var game = new GameWindow(this);
            // the autosave of the closed game appears in the list
            game.Closed += (s, e) => RefreshConfigurations();
            game.Restart(configName);
            Hide();
            game.Show();
        }

        private void OnClickNewGame(object sender, RoutedEventArgs e)
        {
            StartGame("");
        }

        private void OnClickLoad(object sender, RoutedEventArgs e)
        {
            if (lbConfigurations.SelectedItem != null)
                StartGame((string)lbConfigurations.SelectedItem);
        }
    }
}
