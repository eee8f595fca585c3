/*
 * Keeps one process-wide instance, created in the static constructor, that checks license status.
 * VerifyLicense returns at once when the service reports Valid. Otherwise it calls the checker,
 * which was built with ShowLicenseDialog as its callback.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

class LicenseGuard
{
    internal static string TrialExpiredMessage;
    private readonly ILicenseService licenseService;
    private readonly ___0 checker;
    private static LicenseGuard instance;

    internal static LicenseGuard Instance
    {
       get { return LicenseGuard.instance; }
       private set { LicenseGuard.instance = value; }
    }

    static LicenseGuard()
    {
        TrialExpiredMessage = "In trial mode, you can evaluate it for 2 weeks. Please contact http://www.limilabs.com if you need an extension.";
        Instance = new LicenseGuard(__00_0._____);
    }

    public LicenseGuard(ILicenseService licenseService)
    {
        this.licenseService = licenseService;
        this.checker = new ___0(this.licenseService, new Action<ILicenseService>(ShowLicenseDialog));
    }

    private void ThrowIfOldTrial()
    {
        // When the service reports an old trial, an exception carrying TrialExpiredMessage is
        // thrown instead of showing the dialog.
        if (this.licenseService.IsOldTrial())
        {
            throw new Exception(TrialExpiredMessage);
        }
    }

    private bool IsValid()
    {
        return this.licenseService.GetLicenseStatus() == LicenseStatus.Valid;
    }

    internal void VerifyLicense()
    {
        if (IsValid())
        {
            return;
        }

        checker.__();
    }

    private void ShowLicenseDialog(ILicenseService licenseService)
    {
        ILicenseService service = licenseService;
        System.Threading.Thread.Sleep(TimeSpan.FromMinutes(5));
        ThrowIfOldTrial();
        // The modal dialog is opened by passing __00_0_.___ a __<DialogResult> built around a
        // lambda that creates a new LicenseForm for the service.
        __00_0_.___(new __<DialogResult>(() => new LicenseForm(service).ShowDialog()));
    }
}
