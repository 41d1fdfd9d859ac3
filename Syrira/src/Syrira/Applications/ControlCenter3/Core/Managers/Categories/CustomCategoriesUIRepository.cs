/*
 * Groups the WPF elements, images, context menu items and dialog callbacks for custom categories
 * into one settable object with no logic of its own.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Categories
{
    public class CustomCategoriesUIRepository
    {
        public ScrollViewer ResourceContainer { get; set; }
        public WrapPanel Custom_Panel { get; set; }
        public TextBlock Custom_Counter { get; set; }
        public TabItem Custom_TabItem { get; set; }
        public TabControl AllCategories_TabControl { get; set; }
        /// <summary>
        /// There are two image sources and two header panels, one of each for personal categories
        /// and one for shared categories.
        /// </summary>
        public ImageSource PersonalCategory_ImageSource { get; set; }
        public ImageSource SharedCategory_ImageSource { get; set; }
        public StackPanel PersonalCategories_HeaderPanel { get; set; }
        public StackPanel SharedCategories_HeaderPanel { get; set; }
        public ContextMenu ContextMenu { get; set; }
        public MenuItem ContextMenuItem_ShareCategory { get; set; }
        public MenuItem ContextMenuItem_StopSharingCategory { get; set; }
        public MenuItem ContextMenuItem_DeleteCategory { get; set; }
        /// <summary>
        /// YesNoDialog takes a string and returns a bool, while InfoDialog takes a string and
        /// returns nothing. Both are null until set, so invoking either before assignment throws.
        /// </summary>
        public Func<string, bool> YesNoDialog { get; set; }
        public Action<string> InfoDialog { get; set; }

        /// <summary>
        /// Construction leaves every member null.
        /// </summary>
        public CustomCategoriesUIRepository()
        { }
    }
}
