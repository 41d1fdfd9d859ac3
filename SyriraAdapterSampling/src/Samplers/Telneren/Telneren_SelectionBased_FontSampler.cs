/*
 * Reports font name, size and italic state for the Telneren RichTextBox, each cached per round
 * through CachedParameter and read via SmartOfficeRunner.Run and CrossThreadExecute on the
 * document. The three readers take the insertion position just before the caret and read the last
 * inline of that position's paragraph, which need not be the inline holding the caret. When
 * nothing is found, the previous cached value is returned. The colour method returns a constant.
 */
using System.Windows;
using System.Windows.Automation;
using Syrira.Adapter.Sampling.Interfaces;
using System.Windows.Controls;
using Syrira.Infra.CommonExtensions;
using Syrira.Adapter.CentralWcfConnector.SuggestionMakerWcfRef;
using Syrira.Model.TextAnalysis.Token.Analysis;
using System.Windows.Media;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;
using Syrira.Infra.Auditing;
using System.Windows.Documents;
using System.Windows.Automation.Text;

namespace Syrira.Adapter.Sampling.Samplers.Telneren
{
    internal class Telneren_SelectionBased_FontSampler : IVisual_Font_Sampler
    {
        public TelnerenAccessor Accessor { get; set; }

        public CachedParameter<string> FontName = new CachedParameter<string>();
        public CachedParameter<float> FontSize = new CachedParameter<float>();
        public CachedParameter<bool> FontItalic = new CachedParameter<bool>();
        public string Visual_FontName()
        {
            if (FontName.ShouldEvaluate(Accessor.Round))
            {
                SmartOfficeRunner.Run("Telneren_SelectionBased_FontSampler|Visual_FontName", () => Accessor.Document.CrossThreadExecute(() =>
                {
                    var tp = Accessor.Document.CaretPosition.GetInsertionPosition(LogicalDirection.Backward);
                    // The paragraph, its inline collection and its last inline must all exist
                    // before reading; otherwise the name falls back to the paragraph at the caret
                    // itself.
                    if (tp.Paragraph != null && tp.Paragraph.Inlines != null && tp.Paragraph.Inlines.LastInline != null)
                    {
                        string value = tp.Paragraph.Inlines.LastInline.FontFamily.ToString();
                        FontName.SetValue(value, Accessor.Round);
                    }
                    else
                    {
                        // In the fallback, the caret's own paragraph supplies its FontFamily, so a
                        // paragraph with no inlines still reports the family it inherits.
                        tp = Accessor.Document.CaretPosition;
                        if (tp.Paragraph != null)
                        {
                            string value = tp.Paragraph.FontFamily.ToString();
                            FontName.SetValue(value, Accessor.Round);
                        }
                    }
                }));
            }
            return FontName.Value;
        }
        public float Visual_FontSize()
        {
            if (FontSize.ShouldEvaluate(Accessor.Round))
            {
                SmartOfficeRunner.Run("Telneren_SelectionBased_FontSampler|Visual_FontSize", () => Accessor.Document.CrossThreadExecute(() =>
                {
                    var tp = Accessor.Document.CaretPosition.GetInsertionPosition(LogicalDirection.Backward);
                    if (tp.Paragraph != null && tp.Paragraph.Inlines != null && tp.Paragraph.Inlines.LastInline != null)
                    {
                        // WPF font size is a double in device-independent units (1/96 inch) and is
                        // narrowed to float, so 16.0 becomes 16f. Size has no fallback: without a
                        // last inline the cached value stays.
                        var value = tp.Paragraph.Inlines.LastInline.FontSize;
                        FontSize.SetValue((float)value, Accessor.Round);
                    }
                }));
            }
            return FontSize.Value;
        }
        public bool Visual_IsFontItalic()
        {
            if (FontItalic.ShouldEvaluate(Accessor.Round))
            {
                SmartOfficeRunner.Run("Telneren_SelectionBased_FontSampler|Visual_IsFontItalic", () => Accessor.Document.CrossThreadExecute(() =>
                {
                    var tp = Accessor.Document.CaretPosition.GetInsertionPosition(LogicalDirection.Backward);
                    if (tp.Paragraph != null && tp.Paragraph.Inlines != null && tp.Paragraph.Inlines.LastInline != null)
                    {
                        // Only FontStyles.Italic counts; Oblique and Normal both give false.
                        bool value = tp.Paragraph.Inlines.LastInline.FontStyle == FontStyles.Italic;
                        FontItalic.SetValue(value, Accessor.Round);
                    }
                }));
            }            
            return FontItalic.Value;
        }
        public int Visual_FontColorInRGB()
        {
            // Returns the same fixed value on every call; the document's colour is not read.
            return 0xfd02ff;
        }
    }
}
