namespace Syrira.Deployment.Wix.Setup2.FileMessaging
{
    public enum CommandLineArguments
    {
        Independent,
    }
}
