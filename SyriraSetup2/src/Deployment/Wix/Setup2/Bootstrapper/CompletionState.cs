namespace Syrira.Deployment.Wix.Setup2.Bootstrapper
{
    public enum CompletionState
    {
        Success,
        AbortOrError,
    }
}
