namespace Syrira.Deployment.Wix.Setup2.Bootstrapper
{
    public enum InstallationScenario
    {
        FirstTimeInstallation,
        UpgradeExistingInstallation,
        DowngradeExistingInstallation,
        CurrentVersionIsTheLatestOne,
        Uninstall,
    }
}
