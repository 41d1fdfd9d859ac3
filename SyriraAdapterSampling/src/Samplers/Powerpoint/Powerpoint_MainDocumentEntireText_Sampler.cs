/*
 * Collects the text of every slide in PowerPoint's active presentation, shape by shape, followed
 * by each slide's notes, one line per non-empty piece, and caches the result per round.
 * Textual_MainDocumentEntireText works inside SmartOfficeRunner.Run and rebuilds the text only
 * when there is an active window and mDocumentText.ShouldEvaluate accepts the current round.
 * Otherwise it returns the value cached earlier. Every COM object on the way passes through
 * SafeComRelease, and each shape's TextFrame and TextRange reads sit in their own SilentlyRun
 * calls with distinct labels. GetNotes picks the longest placeholder text on a slide's notes page.
 */
using System.Text;
using Syrira.Adapter.Sampling.Interfaces;
using Syrira.Infra.CommonExtensions;
using Microsoft.Office.Interop.PowerPoint;
using MsoShapeType = Microsoft.Office.Core.MsoShapeType;
using MsoTriState = Microsoft.Office.Core.MsoTriState;

namespace Syrira.Adapter.Sampling.Samplers.Powerpoint
{
    internal class Powerpoint_MainDocumentEntireText_Sampler : ITextual_MainDocumentEntireText_Sampler
    {
        public PowerpointAccessor Accessor { get; set; }

        /// <summary>
        /// Holds the joined text with the round it was set in; its Value is returned whether or not
        /// this call refreshed it.
        /// </summary>
        protected CachedParameter<string> mDocumentText = new CachedParameter<string>();

        public string Textual_MainDocumentEntireText()
        {
            SmartOfficeRunner.Run(
                "Powerpoint_MainDocumentEntireText_Sampler|Textual_MainDocumentEntireText",
                () =>
                    {
                        var sb = new StringBuilder();
                        // The window check comes first, so with no active window ShouldEvaluate is
                        // not called and the cached value is returned unchanged.
                        if (Accessor.HasActiveWindow() && mDocumentText.ShouldEvaluate(Accessor.RoundAccessor.Round))
                        {
                            Accessor.Application.ActivePresentation.SafeComRelease(
                                presentation => presentation.Slides.SafeComRelease(
                                    slides =>
                                        {
                                            // Slides and shapes are walked in collection order, so
                                            // sb holds slide 1's shape texts, then slide 1's
                                            // notes, then slide 2, and so on.
                                            foreach (Slide slide in slides)
                                            {
                                                slide.SafeComRelease(
                                                    refSlide =>
                                                        {
                                                            refSlide.Shapes.SafeComRelease(
                                                                shapes =>
                                                                {
                                                                    foreach (Shape shape in shapes)
                                                                    {
                                                                        shape.SafeComRelease(
                                                                            refShape =>
                                                                            {
                                                                                // Reading TextFrame and then TextRange each run in a
                                                                                // separate SilentlyRun with its own label, so the
                                                                                // two steps are kept apart in the runner's handling.
                                                                                SmartOfficeRunner.SilentlyRun(
                                                                                    "Powerpoint_MainDocumentEntireText_Sampler|Textual_MainDocumentEntireText|Shape.TextFrame",
                                                                                    () => refShape.TextFrame.SafeComRelease(
                                                                                        frame => SmartOfficeRunner.SilentlyRun(
                                                                                            "Powerpoint_MainDocumentEntireText_Sampler|Textual_MainDocumentEntireText|Shape.TextFrame.TextRange",
                                                                                            () =>
                                                                                                {
                                                                                                    // HasText is an MsoTriState; both msoTrue and
                                                                                                    // msoCTrue count as having text, and any other value
                                                                                                    // skips the shape.
                                                                                                    if (frame.HasText == MsoTriState.msoCTrue || frame.HasText == MsoTriState.msoTrue)
                                                                                                    {
                                                                                                        frame.TextRange.SafeComRelease(
                                                                                                            text =>
                                                                                                                {
                                                                                                                    string shapeText = text.Text;
                                                                                                                    // Only text that passes WithStringContent is
                                                                                                                    // appended, each piece on its own line.
                                                                                                                    if (shapeText.WithStringContent())
                                                                                                                    {
                                                                                                                        sb.AppendLine(shapeText);
                                                                                                                    }
                                                                                                                });
                                                                                                    }
                                                                                                })));
                                                                            });
                                                                    }
                                                                });
                                                            // Notes are read inside the same slide callback
                                                            // after all of its shapes, so they follow that
                                                            // slide's text.
                                                            var notes = GetNotes(refSlide);
                                                            if (notes.WithStringContent())
                                                            {
                                                                sb.AppendLine(notes);
                                                            }
                                                        });
                                            }
                                        }));

                            // Stored only when this round re-read the presentation; a presentation
                            // with no text yields an empty string, which is cached as well.
                            mDocumentText.SetValue(sb.ToString(), Accessor.RoundAccessor.Round);
                        }
                    });

            return mDocumentText.Value;
        }

        /// <summary>
        /// Returns the text of the notes-page placeholder with the longest TextRange. It returns an
        /// empty string when the slide has no notes page, when no placeholder has text, or when an
        /// exception reaches the outer catch. Example: placeholders with text lengths 12 and 42
        /// yield the 42-character text.
        /// </summary>
        private string GetNotes(Slide slide)
        {
            try
            {
                // Only msoFalse exits early; any other tri-state value goes on to read NotesPage.
                if (slide.HasNotesPage == MsoTriState.msoFalse)
                {
                    return string.Empty;
                }

                var slideNotes = string.Empty;
                // Tracks the length of the best range so far; starting at 0 means a zero-length
                // range is never chosen.
                int length = 0;

                slide.NotesPage.SafeComRelease(
                    notesPage => notesPage.Shapes.SafeComRelease(
                        shapes =>
                        {
                            foreach (Shape shape in shapes)
                            {
                                shape.SafeComRelease(
                                    refShape =>
                                    {
                                        // Only placeholders are considered; other shapes on the
                                        // notes page are ignored.
                                        if (refShape.Type == MsoShapeType.msoPlaceholder)
                                        {
                                            SmartOfficeRunner.SilentlyRun(
                                                "Powerpoint_MainDocumentEntireText_Sampler|GetNotes|Shape.TextFrame",
                                                () => refShape.TextFrame.SafeComRelease(
                                                    frame => SmartOfficeRunner.SilentlyRun(
                                                        "Powerpoint_MainDocumentEntireText_Sampler|GetNotes|Shape.TextFrame.TextRange",
                                                        () =>
                                                            {
                                                                if (frame.HasText == MsoTriState.msoCTrue || frame.HasText == MsoTriState.msoTrue)
                                                                {
                                                                    frame.TextRange.SafeComRelease(
                                                                        range =>
                                                                            {
                                                                                // The comparison is strict, so the first of equally
                                                                                // long ranges wins: lengths 30, 30, 50 keep the 50,
                                                                                // and lengths 30, 30 keep the first. The length is
                                                                                // recorded only when the text also passes
                                                                                // WithStringContent.
                                                                                if (range.Length > length)
                                                                                {
                                                                                    var text = range.Text;
                                                                                    if (text.WithStringContent())
                                                                                    {
                                                                                        slideNotes = text;
                                                                                        length = range.Length;
                                                                                    }
                                                                                }
                                                                            });
                                                                }
                                                            })));
                                        }
                                    });
                            }
                        }));

                return slideNotes;
            }
            catch (System.Exception)
            {
                return string.Empty;
            }
        }
    }
}
