using System.Text;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Syrira.Infra.CommonExtensions;

namespace Syrira.Adapter.Sampling.Samplers.Word
{
    /// <summary>
    /// Reads document text straight from the .docx file with the Open XML SDK, without Word
    /// running.
    /// </summary>
    internal static class WordTextReader
    {
        /// <summary>
        /// One line per non-empty paragraph of the body, in document order.
        /// </summary>
        internal static string ReadWordFileText(this string filename)
        {
            var fullDocumentContent = new StringBuilder();
            using (WordprocessingDocument wordDocument = WordprocessingDocument.Open(filename, false))
            {
                foreach (Paragraph paragraph in wordDocument.MainDocumentPart.Document.Body.Descendants<Paragraph>())
                {
                    string paragraphText = paragraph.InnerText;
                    if (paragraphText.WithStringContent())
                    {
                        fullDocumentContent.AppendLine(paragraphText);
                    }
                }
            }
            return fullDocumentContent.ToString();
        }
    }
}
