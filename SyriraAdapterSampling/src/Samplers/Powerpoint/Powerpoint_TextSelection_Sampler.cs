/*
 * Reports the Start of PowerPoint's current text range as the caret index, cached per round.
 * Inside SmartOfficeRunner.Run, it reads range.Start through Accessor.WorkWithTextRange only when
 * mSelectionStart.ShouldEvaluate accepts the current round. Otherwise it returns the value cached
 * earlier, and if no range is supplied it returns whatever the cache already holds.
 */
using Syrira.Adapter.Sampling.Interfaces;

namespace Syrira.Adapter.Sampling.Samplers.Powerpoint
{
    internal class Powerpoint_TextSelection_Sampler : IScoping_TextSelection_Sampler
    {
        public PowerpointAccessor Accessor { get; set; }

        protected CachedParameter<int> mSelectionStart = new CachedParameter<int>();

        public int Scoping_CurrentCaretIndexInDocument()
        {
            SmartOfficeRunner.Run(
                "Powerpoint_TextSelection_Sampler|Scoping_CurrentCaretIndexInDocument",
                () =>
                    {
                        if (mSelectionStart.ShouldEvaluate(Accessor.RoundAccessor.Round))
                        {
                            Accessor.WorkWithTextRange(
                                range =>
                                    {
                                        int start = range.Start;

                                        mSelectionStart.SetValue(start, Accessor.RoundAccessor.Round);
                                    });
                        }
                    });
            return mSelectionStart.Value;
        }
    }
}
