/*
 * Types a fixed set of TextBlocks one after another, each block showing the text it held when the
 * runner was created. Create captures those texts and empties the blocks, then Run walks them by
 * index through animation callbacks. Between blocks it pauses by fading in the shared DelayBlock.
 * Bold blocks are typed more slowly and are followed by a longer pause.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Infra.CommonExtensions;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Tutorial
{
    public class SentenceMotionRunner
    {
        public static SentenceMotionRunner Create(SentenceSpeed speed, TextBlock delayBlock, params TextBlock[] blocks)
        {
            var r = new SentenceMotionRunner
            {
                TypingPaceDivider = (int)speed,
                TextBlocks = blocks.ToList(),
                DelayBlock = delayBlock,
            };
            r.VisuallyInitializeTextBlocks();
            return r;
        }


        //------------------------------------------
        public List<TextBlock> TextBlocks { get; set; }
        public TextBlock DelayBlock { get; set; }


        List<string> TextsToType { get; set; }
        double TypingPaceDivider { get; set; }


        void VisuallyInitializeTextBlocks()
        {
            // TextsToType keeps the original texts in block order, so index i in both lists refers
            // to the same line. The blocks are blanked so that nothing shows before typing begins.
            TextsToType = TextBlocks.SafeConvertAll(a => a.Text);
            TextBlocks.ForEach(a => a.Text = string.Empty);
        }

        //------------------------------------------
        public void Run(Action completed)
        {
            RunHelper(0, completed);
        }

        /// <summary>
        /// The recursion runs through callbacks: block index is typed, then the pause runs, then
        /// index + 1 starts. With an empty block list, completed is called at once.
        /// </summary>
        void RunHelper(int index, Action completed)
        {
            if (index > TextBlocks.Count - 1)
            {
                completed();
                return;
            }
            AnimationServices.TypeAnimation(TextBlocks[index], TextsToType[index], ApproxDurationForTyping(index), () => Delay(index, () => RunHelper(index + 1, completed)));
        }

        void Delay(int index, Action completed)
        {
            // Normal blocks are followed by a 0.1 s pause and bold blocks by a 0.5 s pause.
            double delayLength = 0.1;
            if (TextBlocks[index].FontWeight == FontWeights.Bold)
            {
                delayLength = 0.5;
            }
            AnimationServices.FadeIn(DelayBlock, delayLength, completed);
        }


        /// <summary>
        /// The duration in seconds is the text length divided by the pace, and bold text first
        /// divides the pace by 1.25. For a divider of 20 and a 10-character text, a normal block
        /// takes 10 / 20 = 0.5 s and a bold one takes 10 / 16 = 0.625 s.
        /// </summary>
        double ApproxDurationForTyping(int index)
        {
            double textTypeSpeedMultiplier = 1;
            if (TextBlocks[index].FontWeight == FontWeights.Bold)
            {
                textTypeSpeedMultiplier = 1.25;
            }
            var typingAdjusted = TypingPaceDivider / textTypeSpeedMultiplier;
            return TextsToType[index].Length / typingAdjusted;
        }
    }
}
