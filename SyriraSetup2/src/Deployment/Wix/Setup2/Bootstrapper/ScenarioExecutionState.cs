namespace Syrira.Deployment.Wix.Setup2.Bootstrapper
{
    public enum ScenarioExecutionState
    {
        Executing,
        RequestedCancellation,
        CancellationAccepted,
        Completed,
    }
}
