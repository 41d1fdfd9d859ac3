namespace Syrira.Deployment.Wix.Setup2.Bootstrapper
{
    public enum AbortReason
    {
        Error,
        UserCancel,
    }
}
