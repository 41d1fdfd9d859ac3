/*
 * Samples the sentence holding the Word selection, plus the sentences before and after it, each as
 * a start offset and its text, cached per sampling round. Every read writes the index and text of
 * one sentence together, so either getter of a pair fills both caches and its partner answers from
 * cache in the same round. The previous-sentence getters call Textual_Current_Textblock_Index
 * first, and return -1 or null without reading when the current sentence starts at offset 0. After
 * each read, a cache still not stamped with the current round means no sentence was reached, and
 * the pair is set to -1 and null.
 */
using System;
using Microsoft.Office.Interop.Word;
using Syrira.Adapter.Sampling.Interfaces;

namespace Syrira.Adapter.Sampling.Samplers.WordAndOutlook
{
    class WordAndOutlook_TextualTextblockSampler : ITextual_Textblock_Sampler
    {
        internal IInteropSelectionAccessor Accessor { get; set; }
        
        /// <summary>
        /// Each pair holds one sentence's start offset in the document and its text. The values -1
        /// and null mean no such sentence was found this round.
        /// </summary>
        protected CachedParameter<int> mCurrentSentenceStartingIndex = new CachedParameter<int>();
        protected CachedParameter<string> mCurrentSentenceText = new CachedParameter<string>();
        protected CachedParameter<int> mPreviousSentenceStartingIndex = new CachedParameter<int>();
        protected CachedParameter<string> mPreviousSentenceText = new CachedParameter<string>();
        protected CachedParameter<int> mNextSentenceStartingIndex = new CachedParameter<int>();
        protected CachedParameter<string> mNextSentenceText = new CachedParameter<string>();
        
        public int Textual_Previous_Textblock_Index()
        {
            if (mPreviousSentenceStartingIndex.ShouldEvaluate(Accessor.Round))
            {
                // A current sentence starting at 0 opens the document, so nothing can precede it.
                // This early return stores nothing, so the check runs again on the next call.
                if (Textual_Current_Textblock_Index() == 0)
                {
                    return -1; //There is no previous sentence.
                }
                SmartOfficeRunner.Run("WordAndOutlook_TextualTextblockSampler|Textual_Previous_Textblock_Index", () =>
                {
                    Accessor.WorkWithSelection((selection) =>
                    {
                        selection.Sentences.SafeComRelease((Sentences sentences) =>
                        {
                            // Word's Sentences collection is 1-based. Item 1 is the first sentence
                            // the selection touches, and it is taken as the current one.
                            sentences[1].SafeComRelease((Range currentSentence) =>
                            {
                                // Previous on a range steps back one character by default, onto
                                // the last character of the preceding sentence, and that
                                // character's first sentence is the previous sentence. With "One.
                                // Two." and the caret in "Two", the character before offset 5 is
                                // the space at 4, whose sentence starts at 0.
                                currentSentence.Previous().SafeComRelease((Range previousRange) =>
                                {
                                    previousRange.Sentences.SafeComRelease((Sentences previousSentences) =>
                                    {
                                        previousSentences[1].SafeComRelease((Range previousSentence) =>
                                        {
                                            // Start is a character offset from the start of the
                                            // document.
                                            var index = previousSentence.Start;
                                            var text = previousSentence.Text;
                                            mPreviousSentenceStartingIndex.SetValue(index, Accessor.Round);
                                            mPreviousSentenceText.SetValue(text, Accessor.Round);
                                        });
                                    });
                                });
                            });
                        });
                    });
                    // If selection has changed since last time we updated mPreviousSentenceStartingIndex then we clear the cache (this can occur if the property is sampled even after text analysis is done, for example as part of telemetry):
                    if (mPreviousSentenceStartingIndex.ShouldEvaluate(Accessor.Round))
                    {
                        // Storing -1 and null with the current round marks the sentence as absent
                        // for the rest of the round, so later calls do not read Word again.
                        mPreviousSentenceStartingIndex.SetValue(-1, Accessor.Round);
                        mPreviousSentenceText.SetValue(null, Accessor.Round);
                    }
                });
            }
            return mPreviousSentenceStartingIndex.Value;
        }
        
        public string Textual_Previous_Textblock_Text()
        {
            if (mPreviousSentenceText.ShouldEvaluate(Accessor.Round))
            {
                // Same early return as the index getter, with null as the missing text.
                if (Textual_Current_Textblock_Index() == 0)
                {
                    return null; // There is no previous sentence
                }
                SmartOfficeRunner.Run("WordAndOutlook_TextualTextblockSampler|Textual_Previous_Textblock_Text", () =>
                {
                    Accessor.WorkWithSelection((selection) =>
                    {
                        selection.Sentences.SafeComRelease((Sentences sentences) =>
                        {
                            sentences[1].SafeComRelease((Range currentSentence) =>
                            {
                                currentSentence.Previous().SafeComRelease((Range previousRange) =>
                                {
                                    previousRange.Sentences.SafeComRelease((Sentences previousSentences) =>
                                    {
                                        // Identical chain to Textual_Previous_Textblock_Index, so
                                        // whichever previous-sentence getter runs first fills both
                                        // caches.
                                        previousSentences[1].SafeComRelease((Range previousSentence) =>
                                        {
                                            var index = previousSentence.Start;
                                            var text = previousSentence.Text;
                                            mPreviousSentenceStartingIndex.SetValue(index, Accessor.Round);
                                            mPreviousSentenceText.SetValue(text, Accessor.Round);
                                        });
                                    });
                                });
                            });
                        });
                    });
                    // If selection has changed since last time we updated mPreviousSentenceStartingIndex then we clear the cache (this can occur if the property is sampled even after text analysis is done, for example as part of telemetry):
                    if (mPreviousSentenceStartingIndex.ShouldEvaluate(Accessor.Round))
                    {
                        mPreviousSentenceStartingIndex.SetValue(-1, Accessor.Round);
                        mPreviousSentenceText.SetValue(null, Accessor.Round);
                    }
                });
            }
            return mPreviousSentenceText.Value;
        }
        
        /// <summary>
        /// Both previous-sentence getters call this to decide whether a previous sentence can
        /// exist, so its cached result also gates their reads.
        /// </summary>
        public int Textual_Current_Textblock_Index()
        {
            // A read that finds no sentence resets the index to -1 and the text to null, like
            // the neighbours, rather than keeping an earlier round's values.
            if (mCurrentSentenceStartingIndex.ShouldEvaluate(Accessor.Round))
            {
                SmartOfficeRunner.Run("WordAndOutlook_TextualTextblockSampler|Textual_Current_Textblock_Index", () =>
                {
                    Accessor.WorkWithSelection((selection) =>
                    {
                        selection.Sentences.SafeComRelease((Sentences sentences) =>
                        {
                            // The selection's first sentence supplies both values, so a selection
                            // spanning several sentences reports only the first one.
                            sentences[1].SafeComRelease((Range currentSentence) =>
                            {
                                // Text is the whole sentence as Word delimits it, including any
                                // trailing space. For example, the first sentence of "One. Two."
                                // is "One. ".
                                var text = currentSentence.Text;
                                var index = currentSentence.Start;
                                mCurrentSentenceText.SetValue(text, Accessor.Round);
                                mCurrentSentenceStartingIndex.SetValue(index, Accessor.Round);
                            });
                        });
                    });
                    // Testing only the index cache is enough, because the index and text are
                    // stamped together. If the read stopped early, neither was stamped.
                    if (mCurrentSentenceStartingIndex.ShouldEvaluate(Accessor.Round))
                    {
                        mCurrentSentenceStartingIndex.SetValue(-1, Accessor.Round);
                        mCurrentSentenceText.SetValue(null, Accessor.Round);
                    }
                });
            }
            return mCurrentSentenceStartingIndex.Value;
        }
        
        public string Textual_Current_Textblock_Text()
        {
            // Gated on the text cache but filled by the same read as
            // Textual_Current_Textblock_Index, so calling both costs one read per round.
            if (mCurrentSentenceText.ShouldEvaluate(Accessor.Round))
            {
                SmartOfficeRunner.Run("WordAndOutlook_TextualTextblockSampler|Textual_Current_Textblock_Text", () =>
                {
                    Accessor.WorkWithSelection((selection) =>
                    {
                        selection.Sentences.SafeComRelease((Sentences sentences) =>
                        {
                            sentences[1].SafeComRelease((Range currentSentence) =>
                            {
                                var text = currentSentence.Text;
                                var index = currentSentence.Start;
                                mCurrentSentenceText.SetValue(text, Accessor.Round);
                                mCurrentSentenceStartingIndex.SetValue(index, Accessor.Round);
                            });
                        });
                    });
                    // The fallback tests the index cache, not the text cache. Both are stamped by
                    // the one SetValue pair above, so the outcome is the same.
                    if (mCurrentSentenceStartingIndex.ShouldEvaluate(Accessor.Round))
                    {
                        mCurrentSentenceStartingIndex.SetValue(-1, Accessor.Round);
                        mCurrentSentenceText.SetValue(null, Accessor.Round);
                    }
                });
            }
            return mCurrentSentenceText.Value;
        }
        
        public int Textual_Next_Textblock_Index()
        {
            // Unlike the previous-sentence getters, there is no early return here; a missing next
            // sentence is left to the fallback below.
            if (mNextSentenceStartingIndex.ShouldEvaluate(Accessor.Round))
            {
                SmartOfficeRunner.Run("WordAndOutlook_TextualTextblockSampler|Textual_Next_Textblock_Index", () =>
                {
                    Accessor.WorkWithSelection((selection) =>
                    {
                        selection.Sentences.SafeComRelease((Sentences sentences) =>
                        {
                            sentences[1].SafeComRelease((Range currentSentence) =>
                            {
                                // Next steps forward one character by default, onto the first
                                // character after the current sentence, and that character's first
                                // sentence is the next one. In "One. Two." with the caret in
                                // "One", that character is "T" at offset 5.
                                currentSentence.Next().SafeComRelease((Range nextRange) =>
                                {
                                    nextRange.Sentences.SafeComRelease((Sentences nextSentences) =>
                                    {
                                        nextSentences[1].SafeComRelease((Range nextSentence) =>
                                        {
                                            int index = nextSentence.Start;
                                            string text = nextSentence.Text;
                                            mNextSentenceStartingIndex.SetValue(index, Accessor.Round);
                                            mNextSentenceText.SetValue(text, Accessor.Round);
                                        });
                                    });
                                });
                            });
                        });
                    });
                    // If selection has changed since last time we updated mNextSentenceStartingIndex then we clear the cache (this can occur if the property is sampled even after text analysis is done, for example as part of telemetry):
                    if (mNextSentenceStartingIndex.ShouldEvaluate(Accessor.Round))
                    {
                        // -1 and null stand for no following sentence, such as after the last
                        // sentence, where the chain above cannot reach SetValue.
                        mNextSentenceStartingIndex.SetValue(-1, Accessor.Round);
                        mNextSentenceText.SetValue(null, Accessor.Round);
                    }
                });
            }
            return mNextSentenceStartingIndex.Value;
        }
        
        public string Textual_Next_Textblock_Text()
        {
            if (mNextSentenceText.ShouldEvaluate(Accessor.Round))
            {
                SmartOfficeRunner.Run("WordAndOutlook_TextualTextblockSampler|Textual_Next_Textblock_Text", () =>
                {
                    Accessor.WorkWithSelection((selection) =>
                    {
                        selection.Sentences.SafeComRelease((Sentences sentences) =>
                        {
                            sentences[1].SafeComRelease((Range currentSentence) =>
                            {
                                currentSentence.Next().SafeComRelease((Range nextRange) =>
                                {
                                    nextRange.Sentences.SafeComRelease((Sentences nextSentences) =>
                                    {
                                        // Same chain as Textual_Next_Textblock_Index, so whichever
                                        // next-sentence getter runs first fills both caches.
                                        nextSentences[1].SafeComRelease((Range nextSentence) =>
                                        {
                                            int index = nextSentence.Start;
                                            string text = nextSentence.Text;
                                            mNextSentenceStartingIndex.SetValue(index, Accessor.Round);
                                            mNextSentenceText.SetValue(text, Accessor.Round);
                                        });
                                    });
                                });
                            });
                        });
                    });
                    // If selection has changed since last time we updated mNextSentenceStartingIndex then we clear the cache (this can occur if the property is sampled even after text analysis is done, for example as part of telemetry):
                    if (mNextSentenceStartingIndex.ShouldEvaluate(Accessor.Round))
                    {
                        mNextSentenceStartingIndex.SetValue(-1, Accessor.Round);
                        mNextSentenceText.SetValue(null, Accessor.Round);
                    }
                });
            }
            // Returns the text, which is null when no next sentence was found this round.
            return mNextSentenceText.Value;
        }
        
    }
}
