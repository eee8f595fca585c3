/*
 * Lists every ZXing barcode format by name, saves the tapped format's enum name in App.BarCodeType
 * and returns to the previous page.
 */
using System.Collections.ObjectModel;
using ZXing;

namespace Barcode;

public partial class ListPage : ContentPage
{
    /// <summary>
    /// Key keeps the exact enum name, while the value shows underscores as spaces for display.
    /// </summary>
    public ObservableCollection<KeyValuePair<string, string>> FormatNames { get; } = new(Enum.GetNames(typeof(BarcodeFormat)).Select(name => new KeyValuePair<string, string>(name, name.Replace("_"," "))));

    public ListPage()
    {
        InitializeComponent();

        lstBarcode.ItemsSource = FormatNames;

        NavigationPage.SetHasNavigationBar(this, false);
        NavigationPage.SetBackButtonTitle(this, null);
    }

    // 아이템 선택 시
    private async void lstBarcode_ItemSelected(object sender, SelectedItemChangedEventArgs e)
    {
        // Ignores events where the selection is cleared.
        if (e.SelectedItem == null) { return; }

        App.BarCodeType = ((KeyValuePair<string, string>)e.SelectedItem).Key.ToString();

        await Navigation.PopAsync();
    }
}
