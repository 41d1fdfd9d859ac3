// Example of part 001 (Syrira.Adapter.Sampling): opens the paragraphs given in a Word document, an Outlook mail and
// a PowerPoint slide of the Office stand-in with the caret at the end, builds each application's sampler through
// ApplicationSamplersFactory, prints what it reads, inserts the suggestion (completing the last word typed) and
// prints the text after it.
// usage: AdapterSamplingExample <suggestion> <paragraph> [<paragraph>...]
namespace Syrira.Examples.AdapterSampling
{
    #region

    using System;
    using System.Linq;
    using OfficeStandIn.Outlook;
    using OfficeStandIn.PowerPoint;
    using OfficeStandIn.Word;
    using Syrira.Adapter.Sampling;
    using Syrira.Adapter.Sampling.Factory;
    using Syrira.Adapter.Sampling.Interfaces;

    #endregion

    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: AdapterSamplingExample <suggestion> <paragraph> [<paragraph>...]");
                return 1;
            }

            string suggestion = args[0];
            string[] paragraphs = args.Skip(1).ToArray();
            string lastWord = paragraphs.Last().Split(' ').Last();

            var word = new WordApplication();
            var document = word.Open(@"C:\docs\example.docx", paragraphs);
            document.Selection.SetCaret(document.Text.Length - 1);
            Sample("Word", ApplicationSamplersFactory.Instance.CreateWordSampler(word), suggestion, lastWord);
            Console.WriteLine("Word document after: {0}", Visible(document.Text));

            var outlook = new OutlookApplication();
            var mail = outlook.Compose("Example", paragraphs);
            mail.Recipients.Add("Dana Levi", "dana@example.com");
            mail.Editor.Selection.SetCaret(mail.Editor.Text.Length - 1);
            Sample("Outlook", ApplicationSamplersFactory.Instance.CreateOutlookSampler(outlook), suggestion, lastWord);
            Console.WriteLine("Outlook mail body after: {0}", Visible(mail.Body));

            var powerPoint = new PowerPointApplication();
            var slide = powerPoint.Open(@"C:\decks\example.pptx").AddSlide();
            PowerPointShape shape = null;
            foreach (var paragraph in paragraphs)
            {
                shape = slide.AddTextBox(paragraph);
            }

            powerPoint.ActivePresentation.Window.Selection.SelectText(shape, shape.Text.Length);
            Sample("PowerPoint", ApplicationSamplersFactory.Instance.CreatePowerpointSampler(powerPoint), suggestion, lastWord);
            Console.WriteLine("PowerPoint text box after: {0}", Visible(shape.Text));
            return 0;
        }

        /// <summary>
        /// Prints what the sampler reads and inserts the suggestion at the caret, replacing the typed prefix it completes
        /// (found from the caret index the sampler gives, in its application's counting).
        /// </summary>
        private static void Sample(string application, ApplicationSampler sampler, string suggestion, string lastWord)
        {
            sampler.ProgressToNextRound();
            Console.WriteLine("{0}: ready {1}, document '{2}', caret at {3}, editing {4}", application, sampler.Scoping_IsApplicationReadyForSampling(),
                sampler.Scoping_DocumentName(), sampler.Scoping_CurrentCaretIndexInDocument(), sampler.Scoping_EditingPart());
            Console.WriteLine("{0}: previous block '{1}', current block '{2}', whole text '{3}'", application, Visible(sampler.Textual_Previous_Textblock_Text()),
                Visible(sampler.Textual_Current_Textblock_Text()), Visible(sampler.Textual_MainDocumentEntireText()));

            PrefixReplacementArgs prefix = null;
            if (suggestion.StartsWith(lastWord, StringComparison.OrdinalIgnoreCase) && lastWord.Length > 0)
            {
                prefix = new PrefixReplacementArgs { StartIndexToRemoveString = sampler.Scoping_CurrentCaretIndexInDocument() - lastWord.Length, CharactersToRemove = lastWord.Length, StringToRemove = lastWord };
            }

            sampler.Textual_InsertTextIntoCurrentCaret(suggestion, prefix);
        }

        private static string Visible(string text)
        {
            return text == null ? null : text.Replace("\r\n", "|").Replace("\r", "|").Replace("\n", "|");
        }
    }
}
