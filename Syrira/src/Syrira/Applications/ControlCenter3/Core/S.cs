namespace Syrira.Applications.ControlCenter3.Core
{
    /// <summary>
    /// Keys of the style resources, named by where they are used.
    /// </summary>
    public static class S
    {
        public static class Store
        {
            public static class CustomCategories
            {
                public static class Button
                {
                    public const string Style = "S.Store.CustomCategories.Button.Style";

                    public static class Horizontal
                    {
                        public const string Width = "S.Store.CustomCategories.Button.Horizontal.Width";

                        public const string Height = "S.Store.CustomCategories.Button.Horizontal.Height";

                        public const string FontSize = "S.Store.CustomCategories.Button.Horizontal.FontSize";

                        public const string Margin = "S.Store.CustomCategories.Button.Horizontal.Margin";

                        public static class Panel
                        {
                            public const string Width = "S.Store.CustomCategories.Button.Horizontal.Panel.Width";

                            public static class Image
                            {
                                public const string Margin = "S.Store.CustomCategories.Button.Horizontal.Panel.Image.Margin";
                            }

                            public static class Text
                            {
                                public const string Width = "S.Store.CustomCategories.Button.Horizontal.Panel.Text.Width";

                                public const string MaxHeight = "S.Store.CustomCategories.Button.Horizontal.Panel.Text.MaxHeight";

                                public const string FontSize = "S.Store.CustomCategories.Button.Horizontal.Panel.Text.FontSize";
                            }

                            public static class Annotation
                            {
                                public const string Margin = "S.Store.CustomCategories.Button.Horizontal.Panel.Annotation.Margin";

                                public const string Foreground = "S.Store.CustomCategories.Button.Horizontal.Panel.Annotation.Foreground";

                                public const string FontSize = "S.Store.CustomCategories.Button.Horizontal.Panel.Annotation.FontSize";
                            }
                        }
                    }
                }
            }
        }
    }
}
