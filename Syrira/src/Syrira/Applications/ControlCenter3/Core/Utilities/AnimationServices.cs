using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Syrira.Applications.ControlCenter3.Core.Utilities
{
    /// <summary>
    /// Opacity and typing animations of the tutorial screens. Each completion action runs on the UI
    /// thread when its animation ends; an animation that repeats forever never completes.
    /// </summary>
    public static class AnimationServices
    {
        #region Fades

        /// <summary>
        /// Shows the element from opacity 0 to 1 over the duration.
        /// </summary>
        public static void FadeIn(UIElement element, double durationInSeconds, Action completed)
        {
            FadeInAndOut(element, durationInSeconds, false, false, completed);
        }

        /// <summary>
        /// Hides the element from opacity 1 to 0 over the duration.
        /// </summary>
        public static void FadeOut(UIElement element, double durationInSeconds, Action completed)
        {
            Animate(element, 1, 0, durationInSeconds, false, false, completed);
        }

        /// <summary>
        /// Makes the element visible and fades it in; inAndOut fades it back out as well, and repeat
        /// runs that forever.
        /// </summary>
        public static void FadeInAndOut(UIElement element, double durationInSeconds, bool repeat, bool inAndOut, Action completed)
        {
            element.Opacity = 0;
            element.Visibility = Visibility.Visible;
            Animate(element, 0, 1, durationInSeconds, repeat, inAndOut, completed);
        }

        /// <summary>
        /// Blinks the element forever between full opacity and a partial fade-out, one way taking the
        /// given duration.
        /// </summary>
        public static void BlinkTextWithPartialFadeOut(UIElement element, double durationInSeconds)
        {
            element.Visibility = Visibility.Visible;
            Animate(element, 1, 0.3, durationInSeconds, true, true, () => { });
        }

        private static void Animate(UIElement element, double from, double to, double durationInSeconds, bool repeat, bool inAndOut, Action completed)
        {
            var animation = new DoubleAnimation(from, to, new Duration(TimeSpan.FromSeconds(durationInSeconds)))
                {
                    AutoReverse = inAndOut
                };
            if (repeat)
            {
                animation.RepeatBehavior = RepeatBehavior.Forever;
            }
            animation.Completed += (sender, args) => completed();
            element.BeginAnimation(UIElement.OpacityProperty, animation);
        }

        #endregion

        #region Typing

        /// <summary>
        /// Types the text after what the block already shows, one character at a time, evenly over
        /// the duration; the block keeps the whole text at the end.
        /// </summary>
        public static void TypeAnimation(TextBlock block, string text, double durationInSeconds, Action completed)
        {
            var frames = new StringAnimationUsingKeyFrames
                {
                    Duration = new Duration(TimeSpan.FromSeconds(durationInSeconds)),
                    FillBehavior = FillBehavior.HoldEnd
                };
            var typedBefore = block.Text;
            for (int i = 1; i <= text.Length; i++)
            {
                frames.KeyFrames.Add(new DiscreteStringKeyFrame(typedBefore + text.Substring(0, i), KeyTime.Paced));
            }
            frames.Completed += (sender, args) => completed();
            block.BeginAnimation(TextBlock.TextProperty, frames);
        }

        #endregion
    }
}
