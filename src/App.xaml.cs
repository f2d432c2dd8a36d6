using System.Windows;

namespace NewEC
{
    public partial class App : Application
    {
    }
}
