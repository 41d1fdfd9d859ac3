namespace Syrira.Tests.AdapterSampling
{
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.PowerPoint;
    using Microsoft.Office.Interop.Word;
    using OfficeStandIn.PowerPoint;
    using Syrira.Adapter.CentralWcfConnector.SuggestionMakerWcfRef;
    using Syrira.Adapter.Sampling;
    using Syrira.Adapter.Sampling.Factory;
    using Syrira.Adapter.Sampling.Interfaces;
    using Xunit;

    [Collection("AdapterSampling")]
    public class PowerpointSamplerTests
    {
        private readonly PowerPointApplication mPowerPoint = new PowerPointApplication();
        private PowerPointPresentation mPresentation;
        private PowerPointShape mShape;

        private ApplicationSampler Open(string text, int caret)
        {
            mPresentation = mPowerPoint.Open(@"C:\decks\plan.pptx");
            var slide = mPresentation.AddSlide();
            slide.AddTextBox("Plan");
            mShape = slide.AddTextBox(text);
            slide.Notes = "Speak slowly";
            mPresentation.AddSlide().AddTextBox("Thanks");
            mPresentation.Window.Selection.SelectText(mShape, caret);
            var sampler = ApplicationSamplersFactory.Instance.CreatePowerpointSampler(mPowerPoint);
            sampler.ProgressToNextRound();
            return sampler;
        }

        [Fact]
        public void Scoping_AndText_OfTheShapeWithTheCaret()
        {
            var sampler = Open("Goals\rShip it", 9);
            Assert.True(sampler.Scoping_IsApplicationReadyForSampling());
            Assert.Equal(@"C:\decks\plan.pptx", sampler.Scoping_DocumentName());
            Assert.Equal(DocumentEditingPart.NonText, sampler.Scoping_EditingPart());
            Assert.Equal(10, sampler.Scoping_CurrentCaretIndexInDocument());
            Assert.Equal("Goals\nShip it", sampler.Textual_Current_Textblock_Text());
            Assert.Equal("Plan\r\nGoals\rShip it\r\nSpeak slowly\r\nThanks\r\n".Replace("\r\n", System.Environment.NewLine), sampler.Textual_MainDocumentEntireText());
            mPresentation.Window.Selection.SelectText(mShape.Slide.AddTextBox(string.Empty), 0);
            sampler.ProgressToNextRound();
            Assert.Equal(string.Empty, sampler.Textual_Current_Textblock_Text());
            mPresentation.Window.Selection.SelectText(mShape, 9);
            mShape.Rotation = 90;
            sampler.ProgressToNextRound();
            Assert.Equal(string.Empty, sampler.Textual_Current_Textblock_Text());
        }

        [Fact]
        public void Readiness_RejectsMinimizedReadOnlyAndSlideSelection()
        {
            var sampler = Open("Ship it", 4);
            mPowerPoint.WindowState = PpWindowState.ppWindowMinimized;
            Assert.False(sampler.Scoping_IsApplicationReadyForSampling());
            mPowerPoint.WindowState = PpWindowState.ppWindowNormal;
            mPresentation.ReadOnly = MsoTriState.msoTrue;
            sampler.ProgressToNextRound();
            Assert.False(sampler.Scoping_IsApplicationReadyForSampling());
            mPresentation.ReadOnly = MsoTriState.msoFalse;
            mPresentation.Window.Selection.SelectSlide(mShape.Slide);
            sampler.ProgressToNextRound();
            Assert.False(sampler.Scoping_IsApplicationReadyForSampling());
        }

        [Fact]
        public void Insert_ReplacesTypedPrefixAndLeavesCaretAfterTheText()
        {
            var sampler = Open("Say hel there", 7);
            var args = new PrefixReplacementArgs { StartIndexToRemoveString = 5, CharactersToRemove = 3, StringToRemove = "hel" };
            Assert.False(sampler.Textual_InsertTextIntoCurrentCaret("hello", args));
            Assert.Equal("Say hello there", mShape.Text);
            Assert.Equal(9, mPresentation.Window.Selection.Caret);
        }

        [Fact]
        public void Insert_ReplacesAnAccentedPrefixNearTheShapeStart()
        {
            var sampler = Open("A ele", 5);
            var args = new PrefixReplacementArgs { StartIndexToRemoveString = 3, CharactersToRemove = 3, StringToRemove = "ele" };
            sampler.Textual_InsertTextIntoCurrentCaret("\u00e9l\u00e9gant", args);
            Assert.Equal("A \u00e9l\u00e9gant", mShape.Text);
            Assert.Equal(9, mPresentation.Window.Selection.Caret);
        }

        [Fact]
        public void Insert_AddsASpaceBeforeAFollowingLetter()
        {
            var sampler = Open("Sayworld", 3);
            Assert.True(sampler.Textual_InsertTextIntoCurrentCaret(" hello", null));
            Assert.Equal("Say hello world", mShape.Text);
            Assert.Equal(10, mPresentation.Window.Selection.Caret);
        }

        [Fact]
        public void RemoveLastTypedSpace_BeforeADelimiter()
        {
            var sampler = Open("Say ,", 5);
            sampler.Textual_RemoveLastTypedSpaceCharacter();
            Assert.Equal("Say,", mShape.Text);
        }

        [Fact]
        public void Visual_FontParagraphZoomAndBackground()
        {
            var sampler = Open("Ship it", 4);
            mShape.Font.Italic = MsoTriState.msoTrue;
            mShape.Font.NameComplexScript = "David";
            mShape.ParagraphFormat.TextDirection = MsoTextDirection.msoTextDirectionRightToLeft;
            mShape.ParagraphFormat.Alignment = MsoParagraphAlignment.msoAlignThaiDistribute;
            mShape.Slide.BackgroundFill.RGB = 0x0000FF;
            Assert.Equal("David", sampler.Visual_FontName());
            Assert.True(sampler.Visual_IsFontItalic());
            Assert.Equal(18f, sampler.Visual_FontSize());
            Assert.Equal(WdParagraphAlignment.wdAlignParagraphDistribute, sampler.Visual_Alignment());
            Assert.False(sampler.Visual_InsideATable());
            Assert.Equal(100, sampler.Visual_ZoomFactorInPercentage());
            Assert.Equal(0x0000FF, sampler.Visual_DocumentBackgroundColorInRGB());
            mShape.Fill.Transparency = 0.2f;
            mShape.Fill.RGB = 0x00FF00;
            sampler.ProgressToNextRound();
            Assert.Equal(0x00FF00, sampler.Visual_DocumentBackgroundColorInRGB());
            mShape.Fill.Visible = MsoTriState.msoFalse;
            sampler.ProgressToNextRound();
            Assert.Equal(0x0000FF, sampler.Visual_DocumentBackgroundColorInRGB());
        }
    }
}
