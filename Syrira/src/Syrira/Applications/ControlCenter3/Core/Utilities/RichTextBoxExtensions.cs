/*
 * Reads and replaces the whole plain text of a WPF RichTextBox through a TextRange running from
 * the document's start to its end.
 */
using System.Windows.Controls;
using System.Windows.Documents;
using Syrira.Infra.CommonExtensions;

namespace Syrira.Applications.ControlCenter3.Core.Utilities
{
    public static class RichTextBoxExtensions
    {
        public static void SetRichTextBoxText(this RichTextBox richTextBox, string newText)
        {
            // Setting Text on this full range is what replaces all existing content, so any
            // earlier formatting is dropped.
            var range = new TextRange(richTextBox.Document.ContentStart, richTextBox.Document.ContentEnd) {Text = newText};
        }

        public static string AllRichTextBoxText(this RichTextBox richTextBox)
        {
            var range = new TextRange(richTextBox.Document.ContentStart, richTextBox.Document.ContentEnd);
            var text = range.Text;
            // Empty text comes back as null rather than an empty string.
            return text.IsNullOrEmpty() ? null : text;
        }
    }
}
