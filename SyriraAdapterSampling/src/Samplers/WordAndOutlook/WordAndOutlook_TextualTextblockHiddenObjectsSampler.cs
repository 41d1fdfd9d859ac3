/*
 * Samples the current Word or Outlook text block through the interop selection and answers two
 * questions, each cached per round. The first is whether the first sentence of the selection
 * carries objects beyond plain text; the second is what text sits just before the selection. The
 * hidden-objects check leans toward true: a table, a backoff after repeated errors, or any
 * exception outside the per-collection handlers all report hidden objects rather than none.
 * ConsecutiveHiddenObjectsErrors and mLastHiddenObjectsTry carry state between calls to drive that
 * backoff. Errors are reported through AdapterPeripheralsWcfClient with a tag naming the step that
 * failed.
 */
using Microsoft.Office.Interop.Word;
using Syrira.Adapter.Sampling.Interfaces;
using System;
using Syrira.Infra.CommonExtensions;
using Syrira.Adapter.CentralWcfConnector.Clients;

namespace Syrira.Adapter.Sampling.Samplers.WordAndOutlook
{
    internal class WordAndOutlook_TextualTextblockHiddenObjectsSampler : ITextual_Textblock_HiddenObjects_Sampler
    {
        /// <summary>
        /// Supplies both the selection and the Round value that serves as the cache key for both
        /// cached parameters.
        /// </summary>
        internal IInteropSelectionAccessor Accessor { get; set; }
        /// <summary>
        /// Incremented once for each caught COM failure inside HavingHiddenObjects and reset to 0
        /// only after a pass with no caught failure; at five or more it turns on the ten-minute
        /// backoff.
        /// </summary>
        internal int ConsecutiveHiddenObjectsErrors { get; set; }

        protected CachedParameter<bool> mIsSentenceContainingHiddenCountedObjects = new CachedParameter<bool>();

        public bool Textual_Current_Textblock_HavingHiddenObjects(bool insideATable)
        {
            if (mIsSentenceContainingHiddenCountedObjects.ShouldEvaluate(Accessor.Round))
            {
                SmartOfficeRunner.Run(
                    "WordAndOutlook_TextualTextblockHiddenObjectsSampler|Textual_Current_Textblock_HavingHiddenObjects",
                    delegate
                    {
                        // HavingHiddenObjects handles its own errors, so whatever it returns,
                        // including the fail-safe true, is what gets cached for this round.
                        bool faultTolerantHasHiddenObjects = this.HavingHiddenObjects(insideATable);
                        mIsSentenceContainingHiddenCountedObjects.SetValue(faultTolerantHasHiddenObjects, Accessor.Round);
                    }
                );
            }
            return mIsSentenceContainingHiddenCountedObjects.Value;
        }

        /// <summary>
        /// Starts one day in the past so the first call is never treated as too soon, even if the
        /// error count were already at five.
        /// </summary>
        private DateTime mLastHiddenObjectsTry = DateTime.Now - TimeSpan.FromDays(1);
        public bool HavingHiddenObjects(bool insideATable)
        {
            try
            {
                // Don't deep dive in the comments of tables. Just return that has comments
                if (insideATable)
                {
                    return true;
                }

                // Evaluating hidden objects can time out repeatedly, so play safe: after N consecutive errors, we don't try again for the next M minutes.
                bool tooManyErrors = this.ConsecutiveHiddenObjectsErrors >= 5;
                bool tryingTooSoon = this.mLastHiddenObjectsTry.RelativeToNow().TotalMinutes < 10;
                // Both conditions are needed: with 5 errors, a call 3 minutes after the last
                // attempt returns true at once, while a call 11 minutes after it goes ahead and
                // retries.
                if (tooManyErrors && tryingTooSoon)
                {
                    return true;
                }
                // Stamped on every attempt, not only on failures, so a retry after the backoff
                // restarts the ten-minute window; if that retry fails, the count reaches 6 and the
                // next 10 minutes return true again.
                mLastHiddenObjectsTry = DateTime.Now;

                // result turns true on the first positive check and stops the later checks;
                // caughtException records whether any handler fired, so the error count is reset
                // only after a pass without failures.
                bool result = false;
                bool caughtException = false;
                Accessor.WorkWithSelection(delegate(Selection selection)
                {
                    // If the delegate receives null here, or for the sentences or the sentence
                    // below, result stays false and the method reports no hidden objects rather
                    // than the fail-safe true.
                    if (selection == null)
                    {
                        return;
                    }
                    selection.Sentences.SafeComRelease(delegate(Sentences sentences)
                    {
                        if (sentences == null)
                        {
                            return;
                        }
                        // Only the first sentence of the selection is inspected; Word collections
                        // are 1-based.
                        sentences[1].SafeComRelease(delegate(Range sentence)
                        {
                            if (sentence == null)
                            {
                                return;
                            }
                            try
                            {
                                // Checks run in a fixed order: comments, hyperlinks, bookmarks,
                                // inline shapes, then the document's track-changes setting. Each
                                // one is reached only while result is still false.
                                sentence.Comments.SafeComRelease(delegate(Comments comments)
                                {
                                    try
                                    {
                                        if ((comments != null) && (comments.Count > 0))
                                        {
                                            result = true;
                                            return;
                                        }
                                    }
                                    catch
                                    {
                                        // A failure in one collection is counted and reported but
                                        // does not set result, so the remaining checks still run
                                        // and the method may still return false.
                                        AdapterPeripheralsWcfClient.Instance.Reporting_ReportAdapterError("WordAndOutlook_TextualTextblockHiddenObjectsSampler|Comments", "");
                                        caughtException = true;
                                        ConsecutiveHiddenObjectsErrors++;
                                    }
                                });
                                if (result)
                                {
                                    return;
                                }
                                sentence.Hyperlinks.SafeComRelease(delegate(Hyperlinks hyperlinks)
                                {
                                    try
                                    {
                                        if ((hyperlinks != null) && (hyperlinks.Count > 0))
                                        {
                                            result = true;
                                            return;
                                        }
                                    }
                                    catch
                                    {
                                        AdapterPeripheralsWcfClient.Instance.Reporting_ReportAdapterError("WordAndOutlook_TextualTextblockHiddenObjectsSampler|Hyperlinks", "");
                                        caughtException = true;
                                        ConsecutiveHiddenObjectsErrors++;
                                    }
                                });
                                if (result)
                                {
                                    return;
                                }
                                sentence.Bookmarks.SafeComRelease(delegate(Bookmarks bookmarks)
                                {
                                    try
                                    {
                                        if ((bookmarks != null) && (bookmarks.Count > 0))
                                        {
                                            result = true;
                                            return;
                                        }
                                    }
                                    catch { AdapterPeripheralsWcfClient.Instance.Reporting_ReportAdapterError("WordAndOutlook_TextualTextblockHiddenObjectsSampler|Bookmarks", ""); caughtException = true; ConsecutiveHiddenObjectsErrors++; }
                                });
                                if (result)
                                {
                                    return;
                                }
                                sentence.InlineShapes.SafeComRelease(delegate(InlineShapes shapes)
                                {
                                    try
                                    {
                                        if ((shapes != null) && (shapes.Count > 0))
                                        {
                                            result = true;
                                            return;
                                        }
                                    }
                                    catch { AdapterPeripheralsWcfClient.Instance.Reporting_ReportAdapterError("WordAndOutlook_TextualTextblockHiddenObjectsSampler|InlineShapes", ""); caughtException = true; ConsecutiveHiddenObjectsErrors++; }
                                });
                                if (result)
                                {
                                    return;
                                }
                                // Unlike the others, this check covers the whole document: with
                                // Track Changes on, every sentence counts as having hidden
                                // objects.
                                selection.Document.SafeComRelease(delegate(Document document)
                                {
                                    try
                                    {
                                        if ((document != null) && (document.TrackRevisions))
                                        {
                                            result = true;
                                            return;
                                        }
                                    }
                                    catch { AdapterPeripheralsWcfClient.Instance.Reporting_ReportAdapterError("WordAndOutlook_TextualTextblockHiddenObjectsSampler|TrackRevisions", ""); caughtException = true; ConsecutiveHiddenObjectsErrors++; }
                                });
                            }
                            catch { AdapterPeripheralsWcfClient.Instance.Reporting_ReportAdapterError("WordAndOutlook_TextualTextblockHiddenObjectsSampler|*GeneralWithinCurrentSentence*", ""); caughtException = true; ConsecutiveHiddenObjectsErrors++; }
                        }); 
                    });
                });
                // A pass in which any check failed keeps the count, so five failing passes in a
                // row reach the backoff even if each pass failed only once, and one clean pass
                // clears it.
                if (!caughtException)
                {
                    ConsecutiveHiddenObjectsErrors = 0;
                }
                return result;
            }
            catch { AdapterPeripheralsWcfClient.Instance.Reporting_ReportAdapterError("WordAndOutlook_TextualTextblockHiddenObjectsSampler|*General*", "");}
            // Reached only through the outer catch, which reports the error without touching
            // ConsecutiveHiddenObjectsErrors, so the answer is true.
            return true;
        }

        protected CachedParameter<string> mLockdownString = new CachedParameter<string>();

        /// <summary>
        /// Builds the text immediately before the selection from up to five Previous steps and
        /// caches it for this round.
        /// </summary>
        public string Textual_Current_Textblock_LockdownString()
        {
            if (mLockdownString.ShouldEvaluate(Accessor.Round))
            {
                SmartOfficeRunner.Run(
                    "WordAndOutlook_TextualTextblockHiddenObjectsSampler|Textual_Current_Textblock_LockdownString",
                    delegate
                    {
                        Accessor.WorkWithSelection(delegate(Selection selection)
                        {
                            selection.Range.SafeComRelease(delegate(Range range)
                            {
                                // Each string starts empty, so any step the walk does not reach
                                // adds nothing to the result.
                                string lockdownString = string.Empty;
                                string mLockdownString1_2back = string.Empty;
                                string mLockdownString1_back = string.Empty;
                                string mLockdownString1_4back = string.Empty;
                                string mLockdownString1_3back = string.Empty;

                                // Each Previous call is made inside the delegate of the one
                                // before, so every level steps one unit further back; with default
                                // arguments, Word steps one character. For a cursor right after
                                // "Hello", the five reads give "o", "l", "l", "e", "H".
                                range.Previous(Type.Missing, Type.Missing).SafeComRelease(delegate(Range r1back)
                                {
                                    mLockdownString1_back = r1back.Text;
                                    r1back.Previous(Type.Missing, Type.Missing).SafeComRelease(delegate(Range r1_2back)
                                    {
                                        mLockdownString1_2back = r1_2back.Text;
                                        r1_2back.Previous(Type.Missing, Type.Missing).SafeComRelease(delegate(Range r1_3back)
                                        {
                                            mLockdownString1_3back = r1_3back.Text;
                                            r1_3back.Previous(Type.Missing, Type.Missing).SafeComRelease(delegate(Range r1_4back)
                                            {
                                                mLockdownString1_4back = r1_4back.Text;
                                                r1_4back.Previous(Type.Missing, Type.Missing).SafeComRelease(delegate(Range r1_5back)
                                                {
                                                    lockdownString = r1_5back.Text;
                                                });
                                            });
                                        });
                                    });
                                });

                                // Joined from the farthest step to the nearest so the string reads
                                // in document order: "H" + "e" + "l" + "l" + "o" gives "Hello".
                                lockdownString = lockdownString +
                                                 mLockdownString1_4back +
                                                 mLockdownString1_3back +
                                                 mLockdownString1_2back +
                                                 mLockdownString1_back;

                                // Set only inside the range delegate; if WorkWithSelection never
                                // calls back, no value is set this round.
                                this.mLockdownString.SetValue(lockdownString, Accessor.Round);
                            });
                        });
                    }
                );
            }
            return mLockdownString.Value;
        }
    }
}
