/*
 * Reports paragraph alignment and zoom for the Telneren RichTextBox, caching each value per round.
 * A value is re-read only when its CachedParameter's ShouldEvaluate accepts the current
 * Accessor.Round. The read runs through SmartOfficeRunner.Run under a label and CrossThreadExecute
 * on the document. When the read finds nothing, no value is set and the cached one is returned,
 * which for zoom starts at 100.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using Syrira.Adapter.Sampling.Interfaces;
using Syrira.Infra.Auditing;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;
using Microsoft.Office.Interop.Word;
using System.Windows.Documents;

namespace Syrira.Adapter.Sampling.Samplers.Telneren
{
    internal class Telneren_SelectionBased_DocumentPropertiesSampler : IVisual_DocumentProperties_Sampler    
    {
        public TelnerenAccessor Accessor { get; set; }

        public CachedParameter<WdParagraphAlignment> Alignment = new CachedParameter<WdParagraphAlignment>();
        public CachedParameter<int> Zoom = new CachedParameter<int>() { Value = 100 };

        public bool Visual_InsideATable()
        {
            return false;
        }

        public WdParagraphAlignment Visual_Alignment()
        {
            if (Alignment.ShouldEvaluate(Accessor.Round))
            {
                SmartOfficeRunner.Run("Telneren_SelectionBased_DocumentPropertiesSampler|Visual_Alignment", () => Accessor.Document.CrossThreadExecute(() =>
                    {                       
                        var paragraph = Accessor.Document.CaretPosition.Paragraph;

                        if (paragraph != null)
                        {
                            // Alignment is inferred only from flow direction: left-to-right maps
                            // to left alignment and any other direction maps to right, so centred
                            // or justified paragraphs map to one of these two.
                            var value = paragraph.FlowDirection == System.Windows.FlowDirection.LeftToRight ? WdParagraphAlignment.wdAlignParagraphLeft : WdParagraphAlignment.wdAlignParagraphRight;
                            
                            Alignment.SetValue(value, Accessor.Round);
                        }
                    }));
            }
            return Alignment.Value;
        }

        public int Visual_ZoomFactorInPercentage()
        {
            if (Zoom.ShouldEvaluate(Accessor.Round))
            {
                SmartOfficeRunner.Run("Telneren_SelectionBased_DocumentPropertiesSampler|Visual_ZoomFactorInPercentage", () => Accessor.Document.CrossThreadExecute(() =>
                    {
                        var value = Accessor.Document.FindResource("Zoom");
                        if (value != null)
                        {
                            // The resource is converted through its string form by ParseToInteger,
                            // and the result is stored with the current round.
                            int zoom = value.ToString().ParseToInteger();                            
                            Zoom.SetValue(zoom, Accessor.Round);
                        }
                    }));
            }
            return Zoom.Value;
        }
    }
}
