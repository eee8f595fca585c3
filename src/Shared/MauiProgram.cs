/*
 * Builds the MAUI app from App, registering the MTAdmob ad plugin before building.
 */
using Plugin.MauiMTAdmob;

namespace Barcode;

public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder
            .UseMauiApp<App>()
            .UseMauiMTAdmob();

        return builder.Build();
    }
}
