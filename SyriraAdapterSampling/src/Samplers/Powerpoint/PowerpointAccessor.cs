/*
 * Wraps a PowerPoint Application and gives samplers guarded access to the active window's text
 * range, current slide and current shape. Each WorkWith method walks the window, the active pane
 * and the selection in nested SafeComRelease calls and checks the view and selection type at each
 * level. It invokes the caller's action at most once, only when every check passes, and otherwise
 * returns without calling it. Callers cannot tell from the return whether the action ran, so a
 * missing result is a normal case for them. RoundAccessor is carried alongside for samplers that
 * cache per round, and this class does not read it.
 */
using System;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;

namespace Syrira.Adapter.Sampling.Samplers.Powerpoint
{
    internal class PowerpointAccessor
    {
        public Microsoft.Office.Interop.PowerPoint.Application Application { get; set; }
        public Application_Round_Accessor RoundAccessor { get; set; }

        /// <summary>
        /// Counts open document windows instead of reading ActiveWindow directly, so callers can
        /// confirm a window exists before touching ActiveWindow; zero windows yields false.
        /// </summary>
        public bool HasActiveWindow()
        {
            bool result = false;
            this.Application.Windows.SafeComRelease(delegate(DocumentWindows windows)
            {
                if (windows.Count > 0)
                {
                    result = true;
                }
            });
            return result;
        }
        
        /// <summary>
        /// Calls action only when the active pane is in a supported view and the selection is text
        /// (a cursor or highlighted characters), passing that selection's TextRange2; shape, slide
        /// and empty selections are skipped.
        /// </summary>
        public void WorkWithTextRange(Action<TextRange2> action)
        {
            if (this.HasActiveWindow())
            {
                Application.ActiveWindow.SafeComRelease(delegate(DocumentWindow window)
                {
                    window.ActivePane.SafeComRelease(delegate(Pane pane)
                    {
                        if (IsSupportedView(pane.ViewType))
                        {
                            window.Selection.SafeComRelease(delegate(Selection selection)
                            {
                                if (selection.Type == PpSelectionType.ppSelectionText)
                                {
                                    selection.TextRange2.SafeComRelease(action);
                                }
                            });
                        }
                    });
                });
            }
        }

        /// <summary>
        /// Accepts any non-empty selection but invokes action only when it spans exactly one slide;
        /// slides[1] uses COM's 1-based indexing, so it is that single slide.
        /// </summary>
        public void WorkWithCurrentSlide(Action<Slide> action)
        {
            if (this.HasActiveWindow())
            {
                Application.ActiveWindow.SafeComRelease(delegate(DocumentWindow window)
                {
                    window.ActivePane.SafeComRelease(delegate(Pane pane)
                    {
                        if (IsSupportedView(pane.ViewType))
                        {
                            window.Selection.SafeComRelease(
                                delegate(Selection selection)
                                    {
                                        if (selection.Type != PpSelectionType.ppSelectionNone)
                                        {
                                            selection.SlideRange.SafeComRelease(delegate(SlideRange slides)
                                                                                    {
                                                                                        if (slides.Count == 1)
                                                                                        {
                                                                                            slides[1].SafeComRelease(action);
                                                                                        }
                                                                                    });
                                        }
                                    });
                        }
                    });
                });
            }
        }

        /// <summary>
        /// With wantToAccessShapeText true, only a text selection qualifies, so the shape handed
        /// over is the one whose text is being edited; with false, any non-empty selection
        /// qualifies. In both cases the shape range must hold exactly one shape: two selected
        /// shapes give Count 2 and no call.
        /// </summary>
        public void WorkWithCurrentShape(Action<Microsoft.Office.Interop.PowerPoint.Shape> action, bool wantToAccessShapeText = false)
        {
            if (this.HasActiveWindow())
            {
                Application.ActiveWindow.SafeComRelease(delegate(DocumentWindow window)
                {
                    window.ActivePane.SafeComRelease(delegate(Pane pane)
                    {
                        if (IsSupportedView(pane.ViewType))
                        {
                            window.Selection.SafeComRelease(
                                delegate(Selection selection)
                                    {
                                        PpSelectionType selectionType = selection.Type;
                                        if (((wantToAccessShapeText) && (selectionType == PpSelectionType.ppSelectionText)) || ((!wantToAccessShapeText) && (selectionType != PpSelectionType.ppSelectionNone)))
                                        {
                                            selection.ShapeRange.SafeComRelease(delegate(ShapeRange shapes)
                                                                                    {
                                                                                        if (shapes.Count == 1)
                                                                                        {
                                                                                            shapes[1].SafeComRelease(action);
                                                                                        }
                                                                                    });
                                        }
                                    });
                        }
                    });
                });
            }
        }

        /// <summary>
        /// Only normal and slide views count; any other view, such as outline or slide sorter,
        /// makes every WorkWith method and the readiness check skip.
        /// </summary>
        public bool IsSupportedView(PpViewType viewType)
        {
            return viewType == PpViewType.ppViewNormal || viewType == PpViewType.ppViewSlide;
        }
    }
}
