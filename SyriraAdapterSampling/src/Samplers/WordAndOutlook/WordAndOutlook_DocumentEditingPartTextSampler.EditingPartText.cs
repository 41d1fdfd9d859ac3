using Microsoft.Office.Interop.Word;
using Syrira.Adapter.CentralWcfConnector.SuggestionMakerWcfRef;

namespace Syrira.Adapter.Sampling.Samplers.WordAndOutlook
{
    internal partial class WordAndOutlook_DocumentEditingPartTextSampler
    {
        /// <summary>
        /// The text of the story the selection is in: the main text, a comment, a header or footer,
        /// a note or a text frame, whichever part is being edited.
        /// </summary>
        private string GetEditingPartCurrentText(Selection selection, DocumentEditingPart editingPart)
        {
            string text = string.Empty;
            selection.Range.SafeComRelease(selectionRange =>
            {
                var storyType = selectionRange.StoryType;
                selection.Document.SafeComRelease(document => document.StoryRanges.SafeComRelease(ranges =>
                {
                    foreach (Range storyRange in ranges)
                    {
                        storyRange.SafeComRelease(range =>
                        {
                            if (range.StoryType == storyType)
                            {
                                text = range.Text;
                            }
                        });
                    }
                }));
            });
            return text;
        }
    }
}
