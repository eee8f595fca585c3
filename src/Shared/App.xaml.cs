/*
 * Starts the app inside a navigation stack and keeps the chosen barcode format name.
 */
namespace Barcode;

public partial class App : Application
{
    public static string BarCodeType = string.Empty;

    public App()
    {
        InitializeComponent();

        MainPage = new NavigationPage(new MainPage());
    }
}
