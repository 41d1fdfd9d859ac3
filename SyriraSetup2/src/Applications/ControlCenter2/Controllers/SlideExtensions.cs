using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Syrira.Applications.ControlCenter2.Controllers
{
    /// <summary>
    /// Moves a screen canvas sideways across its window: the old one leaves to the left, the new
    /// one comes in from the right.
    /// </summary>
    internal static class SlideExtensions
    {
        private const Double SlideDurationInSeconds = 0.5;

        internal static void SlideOutside(this Canvas canvas, Window window)
        {
            canvas.Slide(0, -window.ActualWidth, () => canvas.Visibility = Visibility.Hidden);
        }

        internal static void SlideInside(this Canvas canvas, Window window)
        {
            canvas.Visibility = Visibility.Visible;
            canvas.Slide(window.ActualWidth, 0, () => { });
        }

        private static void Slide(this Canvas canvas, Double from, Double to, Action completedAction)
        {
            var transform = new TranslateTransform(from, 0);
            canvas.RenderTransform = transform;

            var animation = new DoubleAnimation(from, to, new Duration(TimeSpan.FromSeconds(SlideDurationInSeconds)));
            animation.Completed += (sender, args) => completedAction();
            transform.BeginAnimation(TranslateTransform.XProperty, animation);
        }
    }
}
