/*
 * Opacity fades for WPF elements, plus a typewriter-style text animation. The short FadeIn and
 * FadeOut forms call the longer versions with repeat and auto-reverse turned off. Each longer
 * version builds a DoubleAnimation on OpacityProperty and calls its callback when the animation
 * completes. FadeInForXSeconds shows an element, fades it in, waits on a pool thread and then
 * fades it out on the UI thread. The static FadingSomething flag blocks overlapping calls until
 * that fade-out ends. TypeAnimation fills a TextBlock's Text one growing prefix at a time through
 * a storyboard.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;

namespace Syrira.Applications.ControlCenter2.Controllers
{
	internal static class AnimationsExtensions
	{
		/// <summary>
		/// Shared by all elements: while it is true, FadeInForXSeconds returns at once for any
		/// element. Only the fade-out's completion callback clears it.
		/// </summary>
		private static Boolean FadingSomething = false;
		//-------------------------------------------------------------------------
		internal static void FadeOut(this UIElement e, Double durationInSeconds, Action completedAction)
		{
			e.FadeOut(durationInSeconds, false, false, completedAction);
		}
		internal static void FadeIn(this UIElement e, Double durationInSeconds, Action completedAction)
		{
			// Going through FadeInAndOut means opacity is reset to 0 and the element made visible
			// before the single 0-to-1 run.
			e.FadeInAndOut(durationInSeconds, false, false, completedAction);
		}
		//-------------------------------------------------------------------------
		internal static void FadeInForXSeconds(this UIElement element, Double durationInSeconds = 6, Double fadeInOutDurationInSeconds = 0.5)
		{
			// A call made while a fade cycle is running is dropped, not queued.
			if (FadingSomething)
				return;
			FadingSomething = true;
			element.Opacity = 0;
			element.Visibility = Visibility.Visible;
			// The fade-in needs no follow-up, because the pool thread below times the fade-out.
			element.FadeIn(fadeInOutDurationInSeconds, () =>
			{
			});
			// Waits on a pool thread so the UI thread stays free, and sends the fade-out back to
			// the UI thread. With the defaults, the fade-in takes 0.5 s, the fade-out starts about
			// 6 s after the call, and the element is gone at about 6.5 s. The opacity checked is the
			// base value set above, not the value the running fade-in has already raised.
			ThreadPool.QueueUserWorkItem(state =>
			{
				if ((Double)element.CrossThreadRead(() => element.GetAnimationBaseValue(UIElement.OpacityProperty)) == 0)
				{
					Thread.Sleep(TimeSpan.FromSeconds(durationInSeconds));
					element.CrossThreadExecute(() => element.FadeOut(fadeInOutDurationInSeconds, () =>
					{
						FadingSomething = false;
					}));
				}
			});
		}

		internal static void FadeInAndOut(this UIElement e, Double durationInSeconds, Boolean repeat, Boolean inAndOut, Action completedAction)
		{
			// The fade always starts from hidden, whatever the element's earlier opacity or
			// visibility.
			e.Opacity = 0;
			e.Visibility = Visibility.Visible;
			DoubleAnimation animation = new DoubleAnimation();
			animation.RepeatBehavior = repeat ? RepeatBehavior.Forever : animation.RepeatBehavior;
			animation.From = 0;
			animation.To = 1;
			animation.Duration = new Duration(TimeSpan.FromSeconds(durationInSeconds));
			// With inAndOut the value runs back down to 0 after reaching 1, so one pass takes
			// twice durationInSeconds. With repeat set it runs forever, Completed never fires and
			// completedAction is never called.
			animation.AutoReverse = inAndOut;
			animation.Completed += (sender, args) =>
			{
				completedAction();
			};
			// BeginAnimation replaces any opacity animation already running on the element, such
			// as an unfinished fade-in.
			e.BeginAnimation(UIElement.OpacityProperty, animation);
		}
		/// <summary>
		/// Unlike FadeInAndOut, this leaves Visibility untouched, so the element stays Visible at
		/// opacity 0, held there by the animation's default end fill.
		/// </summary>
		internal static void FadeOut(this UIElement e, Double durationInSeconds, Boolean repeat, Boolean inAndOut, Action completedAction)
		{
			DoubleAnimation animation = new DoubleAnimation();
			animation.RepeatBehavior = repeat ? RepeatBehavior.Forever : animation.RepeatBehavior;
			animation.From = 1;
			animation.To = 0;
			animation.Duration = new Duration(TimeSpan.FromSeconds(durationInSeconds));
			animation.AutoReverse = inAndOut;
			animation.Completed += (sender, args) =>
			{
				completedAction();
			};
			e.BeginAnimation(UIElement.OpacityProperty, animation);
		}
		/// <summary>
		/// The storyboard finds its target by txt.Name, resolved from txt, so the TextBlock needs a
		/// Name. HoldEnd keeps the full text shown after completion.
		/// </summary>
		internal static void TypeAnimation(this TextBlock txt, String text, Double durationInSeconds, Action completedAction)
		{
			var sb = new Storyboard();
			sb.FillBehavior = FillBehavior.HoldEnd;
			var kfs = new StringAnimationUsingKeyFrames();
			kfs.Duration = TimeSpan.FromSeconds(durationInSeconds);

			var val = String.Empty;
			foreach (var c in text)
			{
				var kf = new DiscreteStringKeyFrame();
				kf.KeyTime = KeyTime.Paced;
				// Each frame holds the text up to the current character. For example, "abc" gives
				// the frames "a", "ab" and "abc", spread over durationInSeconds.
				val = val + c;
				kf.Value = val;
				kfs.KeyFrames.Add(kf);
			}

			Storyboard.SetTargetName(kfs, txt.Name);
			Storyboard.SetTargetProperty(kfs, new PropertyPath(TextBlock.TextProperty));
			sb.Children.Add(kfs);
			sb.Completed += (sender, args) =>
			{
				completedAction();
			};
			sb.Begin(txt);
		}
	}
}
