/*
 * Holds references to WPF elements for eight built-in categories, each as a WrapPanel paired with
 * a TextBlock, plus one Border as the resource container. It has no logic of its own, so whatever
 * code fills it decides what these elements show.
 */
using System.Windows.Controls;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Categories
{
    public class BuiltInCategoriesUIRepository
    {
        public Border ResourceContainer { get; set; }
        /// <summary>
        /// Each category has a _Panel and a _Counter property with the same prefix, so adding a
        /// category means adding both.
        /// </summary>
        public WrapPanel Technology_Panel { get; set; }
        public TextBlock Technology_Counter { get; set; }
        public WrapPanel Industries_Panel { get; set; }
        public TextBlock Industries_Counter { get; set; }
        public WrapPanel BusinessAndFinance_Panel { get; set; }
        public TextBlock BusinessAndFinance_Counter { get; set; }
        public WrapPanel LawAndGovernment_Panel { get; set; }
        public TextBlock LawAndGovernment_Counter { get; set; }
        public WrapPanel Academic_Panel { get; set; }
        public TextBlock Academic_Counter { get; set; }
        public WrapPanel ArtsAndEntertainment_Panel { get; set; }
        public TextBlock ArtsAndEntertainment_Counter { get; set; }
        public WrapPanel Sports_Panel { get; set; }
        public TextBlock Sports_Counter { get; set; }
        public WrapPanel MedicalAndHealth_Panel { get; set; }
        public TextBlock MedicalAndHealth_Counter{ get; set; }

        /// <summary>
        /// The constructor sets nothing, so every property stays null until it is assigned through
        /// its public setter.
        /// </summary>
        public BuiltInCategoriesUIRepository()
        { }
    }
}
