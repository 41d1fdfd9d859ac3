namespace Syrira.Applications.ControlCenter3.Core.Managers.Collaboration
{
    public enum NetworkRequestMode
    {
        /// <summary>
        /// The caller waits for the request to finish.
        /// </summary>
        OnDemand
    }
}
