using System;
using System.Drawing;
using Syrira.Adapter.Sampling.Interfaces;
using Syrira.Infra.Auditing;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace Syrira.Adapter.Sampling.Samplers.Outlook
{
    /// <summary>
    /// Outlook_Outlook2010 Caret Position Sampler
    /// </summary>
    class Outlook_Outlook2010CaretPositionSampler: IVisual_CaretPosition_Sampler
    {
        /// <summary>
        /// Mutated in place and returned by value, so each caller gets a copy of the last position.
        /// </summary>
        private Point mCaretPosition = new Point();

        /// <summary>
        /// ApplicationAccessor
        /// </summary>
        public OutlookAccessor ApplicationAccessor
        {
            get;
            set;
        }

        /// <summary>
        /// Word editor code to get the current caret position
        /// </summary>
        /// <returns></returns>
        public Point Visual_CaretPosition()
        {
            // Reads the caret position every call, with no per-round cache.
            SmartOfficeRunner.Run("Outlook_Outlook2010CaretPositionSampler|Visual_CaretPosition", () =>
            {
                bool foundPosition = false;

                // Get Active Inspector
                ComSafetyExtensions.SafeComRelease(ApplicationAccessor.Outlook.ActiveInspector(), (inspector) => {
                    // Inner Release Scope
                    ComSafetyExtensions.SafeComRelease(inspector.WordEditor as Microsoft.Office.Interop.Word.Document, (document) =>
                    {
                        ComSafetyExtensions.SafeComRelease(document.Windows, (windows) => {
                            ComSafetyExtensions.SafeComRelease(document.ActiveWindow, (window) => {
                                ApplicationAccessor.WorkWithSelection(
                                    (selection) =>
                                    {
                                        ComSafetyExtensions.SafeComRelease(selection.Range, (range) =>
                                        {
                                            int left;
                                            int top;
                                            int width;
                                            int height;

                                            // GetPoint writes screen coordinates of the selection
                                            // range; only the left and top are used.
                                            window.GetPoint(out left, out top, out width, out height, range);
                                
                                            // Screen position of the range
                                            mCaretPosition.X = left;
                                            mCaretPosition.Y = top;
                                
                                            foundPosition = true;
                                        });
                                    });
                            });
                        });
                    });
                });

                // Any missing inspector, document or selection resets the position to (0,0)
                // instead of leaving a stale one.
                if (!foundPosition)
                {
                    SetZeroPosition();                    
                }
            });

            return mCaretPosition;
        }

        /// <summary>
        /// Caret height
        /// </summary>
        /// <returns></returns>
        public int Visual_CaretHeight()
        {
            // Caret height is not measured and is always reported as 0.
            return 0;
        }

        private void SetZeroPosition() {
            mCaretPosition.X = 0;
            mCaretPosition.Y = 0;
        }
    }
}
