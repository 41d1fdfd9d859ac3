namespace Syrira.Applications.ControlCenter3.Core
{
    /// <summary>
    /// Control Center texts that are not shown to the user.
    /// </summary>
    internal static class ApplicationResources
    {
        /// <summary>
        /// Year and month as one key: {0} year, {1} month.
        /// </summary>
        internal const string MonthIdentifierFormat = "{0}/{1}";
    }
}
