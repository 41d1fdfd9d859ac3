namespace Syrira.Deployment.Wix.Setup2.Bootstrapper.Components
{
    public enum BootstrapperCmdArgument
    {
        NetworkPath,
        IsInSilentMode,
        LicenseKey,
        ActivateSoundAssistance,
        IsManagerAccount,
        EnterKey,
        RightArrowKey,
    }
}
