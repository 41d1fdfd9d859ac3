using System;
using System.Linq;
using System.Text;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using Syrira.Infra.Auditing;
using Syrira.Infra.CommonExtensions;
using Text = DocumentFormat.OpenXml.Drawing.Text;

namespace Syrira.Adapter.Sampling.Samplers.Powerpoint
{
    /// <summary>
    /// Reads slide text straight from the file with the Open XML SDK, without PowerPoint running.
    /// </summary>
    internal static class PowerPointTextReader
    {
        internal static string ReadPowerPointFileText(this string filename)
        {
            var fullDocumentContent = new StringBuilder();
            // Opened read-only; the document is disposed when the block ends, including on the
            // early return.
            using (PresentationDocument presentationDocument = PresentationDocument.Open(filename, false))
            {
                {
                    if (presentationDocument == null)
                    {
                        return null;
                    }

                    // The SlideIdList's own length bounds the loop, so a slide part missing from
                    // the list is not read and no listed slide is skipped.
                    int slideCount = presentationDocument.CountSlides();

                    for (int slideIndex = 0; slideIndex < slideCount; slideIndex++)
                    {
                        PresentationPart pp = presentationDocument.PresentationPart;
                        // Slides are read in the order of SlideIdList, which is presentation order
                        // rather than part order.
                        string slideRelationshipId = (pp.Presentation.SlideIdList.ChildElements[slideIndex] as SlideId).RelationshipId;
                        var slidePart = (SlidePart)pp.GetPartById(slideRelationshipId);

                        Slide currentSlide = slidePart.Slide;

                        // Every a:t run is one line, so a sentence split across formatting runs
                        // comes out on several lines.
                        foreach (Text aText in currentSlide.Descendants<Text>())
                        {
                            string textAsString = aText.Text;
                            if (textAsString.WithStringContent())
                            {
                                fullDocumentContent.AppendLine(textAsString);
                            }
                        }
                    }
                }
            }
            return fullDocumentContent.ToString();
        }

        /// <summary>
        /// Counts the slides in SlideIdList. Returns zero when there is no presentation part or
        /// slide list, which makes the reader return an empty string.
        /// </summary>
        private static int CountSlides(this PresentationDocument presentationDocument)
        {
            int slidesCount = 0;
            PresentationPart presentationPart = presentationDocument.PresentationPart;
            if (presentationPart != null)
            {
                slidesCount = presentationPart.Presentation.SlideIdList?.ChildElements.Count ?? 0;
            }
            return slidesCount;
        }
    }
}
