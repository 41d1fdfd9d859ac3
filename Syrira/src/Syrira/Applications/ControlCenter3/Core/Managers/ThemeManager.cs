namespace Syrira.Applications.ControlCenter3.Core.Managers
{
    /// <summary>
    /// Keys of the theme resources that code looks up with FindResource.
    /// </summary>
    public static class ThemeManager
    {
        public static class ResourceKeys
        {
            public const string ColorlessButtonStyleKey = "ColorlessButtonStyleKey";

            public const string ThicknessRightFive = "ThicknessRightFive";
        }

        public static class ResourceKeys_Dimensions
        {
            public const string PackButtonCleanWidth = "PackButtonCleanWidth";

            public const string PackButtonHeight = "PackButtonHeight";

            public const string MediumFontSize = "MediumFontSize";
        }
    }
}
