namespace Syrira.Tests.AdapterSampling
{
    using System;
    using System.IO;
    using DocumentFormat.OpenXml.Packaging;
    using W = DocumentFormat.OpenXml.Wordprocessing;
    using Microsoft.Office.Interop.Word;
    using OfficeStandIn.Word;
    using Syrira.Adapter.CentralWcfConnector.SuggestionMakerWcfRef;
    using Syrira.Adapter.Sampling;
    using Syrira.Adapter.Sampling.Factory;
    using Syrira.Adapter.Sampling.Interfaces;
    using Xunit;

    [Collection("AdapterSampling")]
    public class WordSamplerTests
    {
        private readonly WordApplication mWord = new WordApplication();
        private WordDocument mDocument;

        // "First one.\r" starts at 0, "Second one.\r" at 11, "Third one.\r" at 23.
        private ApplicationSampler Open(int caret, params string[] paragraphs)
        {
            mDocument = mWord.Open(@"C:\docs\three.docx", paragraphs.Length > 0 ? paragraphs : new[] { "First one.", "Second one.", "Third one." });
            mDocument.Selection.SetCaret(caret);
            var sampler = ApplicationSamplersFactory.Instance.CreateWordSampler(mWord);
            sampler.ProgressToNextRound();
            return sampler;
        }

        [Fact]
        public void Textblocks_AroundCaretInSecondParagraph()
        {
            var sampler = Open(17);
            Assert.Equal("First one.\r", sampler.Textual_Previous_Textblock_Text());
            Assert.Equal(0, sampler.Textual_Previous_Textblock_Index());
            Assert.Equal("Second one.\r", sampler.Textual_Current_Textblock_Text());
            Assert.Equal(11, sampler.Textual_Current_Textblock_Index());
            Assert.Equal("Third one.\r", sampler.Textual_Next_Textblock_Text());
            Assert.Equal(23, sampler.Textual_Next_Textblock_Index());
            Assert.Equal(17, sampler.Scoping_CurrentCaretIndexInDocument());
            Assert.Equal("econd", sampler.Textual_Current_Textblock_LockdownString());
        }

        [Fact]
        public void Textblocks_AtDocumentEdges_HaveNoNeighbour()
        {
            var sampler = Open(2, "Only one.");
            Assert.Equal(-1, sampler.Textual_Previous_Textblock_Index());
            Assert.Equal(-1, sampler.Textual_Next_Textblock_Index());
            Assert.Null(sampler.Textual_Next_Textblock_Text());
        }

        [Fact]
        public void RoundCache_RereadsOnlyAfterProgressToNextRound()
        {
            var sampler = Open(17);
            Assert.Equal("Second one.\r", sampler.Textual_Current_Textblock_Text());
            mDocument.Selection.SetCaret(25);
            Assert.Equal("Second one.\r", sampler.Textual_Current_Textblock_Text());
            sampler.ProgressToNextRound();
            Assert.Equal("Third one.\r", sampler.Textual_Current_Textblock_Text());
            Assert.Equal(1, sampler.Round);
        }

        [Fact]
        public void Insert_ReplacesTypedPrefixAndFixesFirstLetterCase()
        {
            var sampler = Open(21, "First one.", "Second hel", "Third one.");
            var args = new PrefixReplacementArgs { StartIndexToRemoveString = 18, CharactersToRemove = 3, StringToRemove = "hel" };
            Assert.False(sampler.Textual_InsertTextIntoCurrentCaret("Hello", args));
            Assert.Equal("First one.\rSecond Hello\rThird one.\r", mDocument.Text);
            Assert.Equal(23, mDocument.Selection.Start);
        }

        [Fact]
        public void Insert_KeepsPrefixTheDocumentNoLongerHoldsAndSpacesBeforeALetter()
        {
            var sampler = Open(21, "First one.", "Second helX");
            var args = new PrefixReplacementArgs { StartIndexToRemoveString = 18, CharactersToRemove = 3, StringToRemove = "hex" };
            Assert.True(sampler.Textual_InsertTextIntoCurrentCaret("hexagon", args));
            Assert.Equal("First one.\rSecond helhexagon X\r", mDocument.Text);
            Assert.Equal(29, mDocument.Selection.Start);
            Assert.Equal(29, mDocument.Selection.End);
        }

        [Fact]
        public void Insert_AfterAOneLetterPrefixKeepsWhatFollows()
        {
            var sampler = Open(5, "Say h", "Next.");
            var args = new PrefixReplacementArgs { StartIndexToRemoveString = 4, CharactersToRemove = 1, StringToRemove = "h" };
            sampler.Textual_InsertTextIntoCurrentCaret("hello", args);
            Assert.Equal("Say hello\rNext.\r", mDocument.Text);
        }

        [Fact]
        public void RemoveLastTypedSpace_OnlyBeforeDelimiterAndCaretStaysAfterIt()
        {
            var sampler = Open(5, "Say ,");
            sampler.Textual_RemoveLastTypedSpaceCharacter();
            Assert.Equal("Say,\r", mDocument.Text);
            Assert.Equal(4, mDocument.Selection.Start);
            sampler.Textual_RemoveLastTypedSpaceCharacter();
            Assert.Equal("Say,\r", mDocument.Text);
            Assert.Equal(4, mDocument.Selection.End);
        }

        [Fact]
        public void Scoping_ReadinessNameAndEditingPart()
        {
            var sampler = Open(17);
            Assert.True(sampler.Scoping_IsApplicationReadyForSampling());
            Assert.Equal(@"C:\docs\three.docx", sampler.Scoping_DocumentName());
            Assert.Equal(DocumentEditingPart.MainDocument, sampler.Scoping_EditingPart());
            mDocument.ReadOnly = true;
            mDocument.Selection.Information[WdInformation.wdInHeaderFooter] = true;
            sampler.ProgressToNextRound();
            Assert.False(sampler.Scoping_IsApplicationReadyForSampling());
            Assert.Equal(DocumentEditingPart.Footer, sampler.Scoping_EditingPart());
        }

        [Fact]
        public void Textual_EntireTextEditingPartTextAndHiddenObjects()
        {
            var sampler = Open(17);
            Assert.Equal(mDocument.Text, sampler.Textual_MainDocumentEntireText());
            Assert.Equal(mDocument.Text, sampler.Textual_DocumentEditingPartCurrentText(DocumentEditingPart.MainDocument));
            Assert.False(sampler.Textual_Current_Textblock_HavingHiddenObjects(false));
            mDocument.CommentPositions.Add(13);
            sampler.ProgressToNextRound();
            Assert.True(sampler.Textual_Current_Textblock_HavingHiddenObjects(false));
        }

        [Fact]
        public void Visual_FontParagraphAndBackground()
        {
            var sampler = Open(17);
            mDocument.Selection.Font.Name = "Arial";
            mDocument.Selection.Font.Size = 200;
            mDocument.Selection.Font.Italic = -1;
            mDocument.Selection.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
            mDocument.Selection.Information[WdInformation.wdWithInTable] = true;
            mDocument.BackgroundRGB = 0x112233;
            Assert.Equal("Arial", sampler.Visual_FontName());
            Assert.Equal(0f, sampler.Visual_FontSize());
            Assert.True(sampler.Visual_IsFontItalic());
            Assert.Equal(WdParagraphAlignment.wdAlignParagraphCenter, sampler.Visual_Alignment());
            Assert.True(sampler.Visual_InsideATable());
            Assert.Equal(100, sampler.Visual_ZoomFactorInPercentage());
            Assert.Equal(0x112233, sampler.Visual_DocumentBackgroundColorInRGB());
        }

        [Fact]
        public void Office2010_CaretPositionComesFromTheWindow()
        {
            mWord.Version = "14.0.7015";
            var sampler = Open(17);
            Assert.True(sampler.ShouldOverrideCoordinatesSystem);
            Assert.Equal(new System.Drawing.Point(142, 116), sampler.Visual_CaretPosition());
        }

        [Fact]
        public void RecentDocuments_ReadsDocxFromWordsRecentList()
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            try
            {
                foreach (var name in new[] { "a.docx", "b.docx", "c.doc" })
                {
                    var path = Path.Combine(folder, name);
                    using (var docx = WordprocessingDocument.Create(path, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
                    {
                        docx.AddMainDocumentPart().Document = new W.Document(new W.Body(new W.Paragraph(new W.Run(new W.Text("Text of " + name)))));
                    }
                    mWord.RecentFiles.Add(path);
                }
                var entries = Open(0).Textual_RecentDocumentsText(5, 30, 10);
                Assert.Equal(2, entries.Length);
                Assert.Contains(entries, e => e.DocumentContent == "Text of a.docx" + Environment.NewLine);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
