/*
 * Reports the caret's character offset within its paragraph for the pad. The value is read from
 * the document inside CrossThreadExecute only when ShouldEvaluate allows it for the current
 * Accessor.Round; at other times the cached value is returned.
 */
using System.Windows.Automation;
using System.Windows.Controls;
using Syrira.Adapter.Sampling.Interfaces;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;
using System.Windows;
using Syrira.Infra.Auditing;
using System.Windows.Documents;

namespace Syrira.Adapter.Sampling.Samplers.Telneren
{
    internal class Telneren_SelectionBased_ScopingTextSelectionSampler : IScoping_TextSelection_Sampler
    {
        public TelnerenAccessor Accessor { get; set; }

        public CachedParameter<int> MarkedTextStart = new CachedParameter<int>();
        public CachedParameter<int> CaretIndexInDocument = new CachedParameter<int>();
        /// <summary>
        /// The index counts characters from the start of the caret's paragraph, not from the start
        /// of the document.
        /// </summary>
        public int Scoping_CurrentCaretIndexInDocument()
        {
            if (CaretIndexInDocument.ShouldEvaluate(Accessor.Round))
            {
                SmartOfficeRunner.Run("Telneren_SelectionBased_ScopingTextSelectionSampler|Scoping_CurrentCaretIndexInDocument", () => Accessor.Document.CrossThreadExecute(() =>
                {                                                            
                    // An empty paragraph keeps the previous cached index instead of reporting 0.
                    if (Accessor.Document.CaretPosition.Paragraph != null && Accessor.Document.CaretPosition.Paragraph.Inlines.FirstInline != null)
                    {
                        // The range runs from the start of the caret's paragraph to the caret, so
                        // text in earlier paragraphs is not counted.
                        var range = new TextRange(Accessor.Document.CaretPosition.Paragraph.ContentStart, Accessor.Document.CaretPosition);
                        // This counts plain-text characters, not TextPointer symbol offsets. For
                        // example, with the caret after "ab" in "abcd", the index is 2.
                        var position = range.Text.Length;
                        CaretIndexInDocument.SetValue(position, Accessor.Round);
                    }
                }));
            }
            // If no read has succeeded yet, this returns whatever value the cache already held.
            return CaretIndexInDocument.Value;
        }
    }
}
