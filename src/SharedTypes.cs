/// <summary>
/// Declares the delegates, interfaces and enums shared by the licensing and rendering code,
/// including the ILicenseView contract that LicenseForm implements and the ILicenseService calls
/// that LicenseGuard makes.
/// </summary>
internal delegate void Callback();

internal interface ILicenseSource
{
    bool IsLicensePresent();
    string Load();
}

internal interface ILicenseService
{
    LicenseStatus Load();
    string GetLicensePath();
    LicenseStatus GetLicenseStatus();
    bool IsOldTrial();
}

internal delegate Result ResultFunc<Argument, Result>(Argument argument);

/// <summary>
/// Only Valid lets LicenseGuard.VerifyLicense return without calling its checker.
/// </summary>
internal enum LicenseStatus {
    Unknown = 0,
    Trial = 1,
    Expired = 2,
    Registered = 3,
    Invalid = 4,
    Blocked = 5,
    Suspended = 6,
    Valid = 7,
    Pending = 8,
    Revoked = 9
}

internal interface ILicenseView {
    void ShowProcessName(string processName);
    void ShowError(string message);
    void ShowInfo(string message);
    void Close();
}

internal enum TextAlignment {
    Left = 0,
    Center = 1,
    Right = 2
}

internal interface IKeyProvider {
    byte[] GetPublicKey();
}
