namespace Barcode;

public partial class MainPage : ContentPage
{
    public MainPage()
    {
        InitializeComponent();
    }

    // ListPage stores the pick in App.BarCodeType and pops back here
    protected override void OnAppearing()
    {
        base.OnAppearing();

        if (App.BarCodeType != string.Empty)
        {
            lblBarcodeType.Text = App.BarCodeType;
        }
    }

    private async void btnList_Clicked(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new ListPage());
    }
}
