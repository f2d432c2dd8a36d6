using System.Windows;

// Themes/Generic.xaml holds the default styles of Field and the clickable controls
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
