/*
 * Decides once per sampling round whether PowerPoint is in a state where samplers should read it,
 * and caches the answer in Readiness. GetReadiness runs an ordered chain of checks, each of which
 * can stop with false: window state, an open window, an open presentation, the read-only flag, a
 * supported view, then the selection type and the shape count. The order matters because later
 * steps touch ActiveWindow and ActivePresentation, and these are read only after the earlier
 * checks show that a window and a presentation exist.
 */
using Syrira.Adapter.Sampling.Interfaces;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;

namespace Syrira.Adapter.Sampling.Samplers.Powerpoint
{
    internal class Powerpoint_ApplicationReadiness_Sampler : IScoping_ApplicationReadiness_Sampler
    {
        public bool Scoping_IsApplicationReadyForSampling()
        {
            // When ShouldEvaluate is false, every COM call is skipped and Readiness.Value is
            // returned as it stands.
            if (Readiness.ShouldEvaluate(Accessor.RoundAccessor.Round))
            {
                SmartOfficeRunner.Run(
                    "Powerpoint_ApplicationReadiness_Sampler|Scoping_IsApplicationReadyForSampling",
                    delegate
                    {
                        bool ready = this.GetReadiness();
                        Readiness.SetValue(ready, Accessor.RoundAccessor.Round);
                    });
            }
            return Readiness.Value;
        }

        private bool GetReadiness()
        {
            // Cleared from inside the SafeComRelease delegates, which cannot return from this
            // method themselves; each delegate stage is therefore followed by a check of this
            // flag.
            bool shouldPropagateReadiness = true;
            
            Microsoft.Office.Interop.PowerPoint.Application powerpointApplication = Accessor.Application;
            if (powerpointApplication.WindowState == PpWindowState.ppWindowMinimized)
            {
                return false;
            }

            if (!this.Accessor.HasActiveWindow())
            {
                return false;
            }

            powerpointApplication.Presentations.SafeComRelease(delegate(Presentations presentations)
            {
                // Returning here when the count is 0 keeps ActivePresentation from being read when
                // no presentation is open.
                if (presentations.Count == 0)
                {
                    shouldPropagateReadiness = false;
                }
            });

            if (!shouldPropagateReadiness)
            {
                return false;
            }

            powerpointApplication.ActivePresentation.SafeComRelease(delegate(Presentation presentation)
            {
                MsoTriState readOnly = presentation.ReadOnly;
                // msoCTrue is accepted alongside msoTrue as a true value of the tri-state.
                if (readOnly == MsoTriState.msoTrue || readOnly == MsoTriState.msoCTrue)
                {
                    shouldPropagateReadiness = false;
                }
            });

            if (!shouldPropagateReadiness)
            {
                return false;
            }

            powerpointApplication.ActiveWindow.SafeComRelease(delegate(DocumentWindow window)
            {
                window.ActivePane.SafeComRelease(delegate(Pane pane)
                {
                    if (!Accessor.IsSupportedView(pane.ViewType))
                    {
                        shouldPropagateReadiness = false;
                    }
                });

                if (!shouldPropagateReadiness)
                {
                    // Leaves only the window delegate, so the selection is not examined when the
                    // view is already unsupported.
                    return;
                }

                window.Selection.SafeComRelease(delegate(Selection selection)
                             {
                                 PpSelectionType type = selection.Type;
                                 if (type == PpSelectionType.ppSelectionNone)
                                 {
                                     shouldPropagateReadiness = false;
                                 }
                                 else if (type == PpSelectionType.ppSelectionSlides)
                                 {
                                     shouldPropagateReadiness = false;
                                 }
                                 else
                                 {
                                     selection.ShapeRange.SafeComRelease(
                                         delegate(ShapeRange shapes)
                                         {
                                             // One shape, or a text cursor inside one shape, keeps
                                             // readiness true; two or more selected shapes make it
                                             // false.
                                             if (shapes.Count > 1)
                                             {
                                                 shouldPropagateReadiness = false;
                                             }
                                         }
                                         );
                                 }
                             });
            });

            return shouldPropagateReadiness;
        }

        public PowerpointAccessor Accessor { get; set; }
        /// <summary>
        /// Public, and refreshed only by Scoping_IsApplicationReadyForSampling; its round stamp
        /// comes from Accessor.RoundAccessor.Round.
        /// </summary>
        public CachedParameter<bool> Readiness = new CachedParameter<bool>();
    }
}
