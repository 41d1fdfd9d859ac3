namespace Syrira.Applications.ControlCenter3.Core
{
    /// <summary>
    /// Display strings of the Control Center screens.
    /// </summary>
    public static class ResourceStringsA
    {
        public static class CustomCategories
        {
            /// <summary>
            /// {0}: the creation date.
            /// </summary>
            public const string CreatedCustomCategoryDateTimeString = "Created {0}";
        }
    }
}
