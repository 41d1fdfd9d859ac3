namespace Syrira.Adapter.CentralWcfConnector
{
    /// <summary>
    /// Addresses of the services that the Control Center hosts for the adapters on this machine.
    /// </summary>
    public static class Resx
    {
        #region Public Methods and Operators

        /// <summary>
        /// The local path under which the suggestion presentor service is hosted.
        /// </summary>
        public static string GetLocalhostTCPAddress()
        {
            return "Syrira/SuggestionPresentor";
        }

        #endregion
    }
}
