namespace Syrira.Applications.ControlCenter3.Core.Managers.PostInstallation
{
    public enum PostInstallationScenario
    {
        FirstTimeInstallation = 0,

        UpgradedInstallation = 1,
    }
}
