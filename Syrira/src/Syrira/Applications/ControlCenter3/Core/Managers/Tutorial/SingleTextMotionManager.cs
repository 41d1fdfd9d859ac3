/*
 * Scripts one line of a typing demo on WPF text blocks: it types text into one block, fades a
 * suggestion into another and waits for an acceptance key. Each step takes a followup action that
 * AnimationServices calls when its animation ends, so callers chain steps as nested callbacks.
 * Delay uses a fade-in of a separate block purely as a timer. Create must be used, because
 * Initialize clears the blocks and hooks the key listener. PromptTabPress arms a one-shot flag
 * that the key handler clears when an allowed key arrives.
 */
using System;
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using Syrira.Applications.ControlCenter3.Core.Utilities;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Tutorial
{
	public class SingleTextMotionManager
	{
		/// <summary>
		/// Typing time is the text length divided by this, so "i am" (4 characters) takes 4 / 15 ≈
		/// 0.27 seconds.
		/// </summary>
		private double TypingPaceDivider = 15.0;

		private TextBlock TypeBlock
		{
			get;
			set;
		}

		private TextBlock SuggestionBlock
		{
			get;
			set;
		}

		private TextBlock DelayBlock
		{
			get;
			set;
		}

		private Line Caret
		{
			get;
			set;
		}

		private UIElement Listener
		{
			get;
			set;
		}

		private bool WaitingForPredictionAcceptancePress
		{
			get;
			set;
		}

		private Action PredictionAcceptanceAction
		{
			get;
			set;
		}

		public bool AllowTabAsPredictionAcceptance
		{
			get;
			set;
		}

		private bool AllowEnterAsPredictionAcceptance
		{
			get;
			set;
		}

		public bool AllowRightArrowAsPredictionAcceptance
		{
			get;
			set;
		}

		public static SingleTextMotionManager Create(TextBlock typeBlock, TextBlock suggestionBlock, TextBlock delayBlock, Line caret, UIElement listener, bool allowTab, bool allowEnter, bool allowRightArrow)
		{
			SingleTextMotionManager mgr = new SingleTextMotionManager
			{
				TypeBlock = typeBlock,
				SuggestionBlock = suggestionBlock,
				DelayBlock = delayBlock,
				Caret = caret,
				Listener = listener,
				AllowTabAsPredictionAcceptance = allowTab,
				AllowEnterAsPredictionAcceptance = allowEnter,
				AllowRightArrowAsPredictionAcceptance = allowRightArrow
			};
			mgr.Initialize();
			return mgr;
		}

		private void Initialize()
		{
			TypeBlock.Text = string.Empty;
			SuggestionBlock.Text = string.Empty;
			Caret.Opacity = 0.0;
			// Each Create adds another handler to the listener; earlier managers stay subscribed,
			// but a handler acts only while its own manager is waiting.
			Listener.PreviewKeyDown += delegate(object s, KeyEventArgs args)
			{
				if (WaitingForPredictionAcceptancePress)
				{
					// Only keys whose flag is set accept; with all three flags false, a prompt can
					// never complete.
					bool result = (AllowTabAsPredictionAcceptance && args.Key == Key.Tab) || (AllowEnterAsPredictionAcceptance && args.Key == Key.Return) || (AllowRightArrowAsPredictionAcceptance && args.Key == Key.Right);
					if (result)
					{
						// Cleared before the action runs so that a second press does not run it
						// again; Handled stops later handlers on the route that skip handled
						// events.
						WaitingForPredictionAcceptancePress = false;
						args.Handled = true;
						if (PredictionAcceptanceAction != null)
						{
							PredictionAcceptanceAction.Invoke();
						}
					}
				}
			};
		}

		public void HideSuggestion()
		{
			SuggestionBlock.Visibility = Visibility.Collapsed;
		}

		public void InlineSuggest(string text, Action followupAction)
		{
			SuggestionBlock.Opacity = 0.0;
			SuggestionBlock.Text = text;
			AnimationServices.FadeIn(SuggestionBlock, 0.1, followupAction);
		}

		public void UpperSuggest(string text, Action followupAction)
		{
			SuggestionBlock.Opacity = 0.0;
			SuggestionBlock.Text = text;
			// The size shrinks on every call, so calls on the same manager compound: 20 becomes
			// 14, then 9.8.
			SuggestionBlock.FontSize *= 0.7;
			// The margin is measured after the shrink and centres the text over the typed line:
			// 80-wide text and a 30-high line give a margin of (-40, -15, 0, 0).
			double leftAdjustment = -1.0 * GetTextSize(SuggestionBlock).Width / 2.0;
			double upAdjustment = -1.0 * TypeBlock.ActualHeight / 2.0;
			SuggestionBlock.Margin = new Thickness(leftAdjustment, upAdjustment, 0.0, 0.0);
			AnimationServices.FadeIn(SuggestionBlock, 0.1, followupAction);
		}

		public void ManuallyType(string text, Action followupAction)
		{
			TypeBlock.Text = "";
			AnimationServices.TypeAnimation(TypeBlock, text, text.Length / TypingPaceDivider, delegate
			{
				// The followup runs 0.3 seconds after the typing animation ends.
				Delay(0.3, followupAction);
			});
		}

		public void FastType(string text)
		{
			// The near-zero duration makes the text appear at once; unlike ManuallyType, TypeBlock
			// is not cleared first.
			AnimationServices.TypeAnimation(TypeBlock, text, 1E-05, delegate
			{
			});
		}

		public void StartCaret()
		{
			AnimationServices.FadeInAndOut(Caret, 0.8, true, true, delegate
			{
			});
		}

		public void Delay(double seconds, Action followupAction)
		{
			// DelayBlock's fade-in serves only as a timer of the given length.
			AnimationServices.FadeIn(DelayBlock, seconds, followupAction);
		}

		public void PromptTabPress(Action followupAction)
		{
			// The action is stored before the flag is set, and it replaces any action still
			// waiting.
			PredictionAcceptanceAction = followupAction;
			WaitingForPredictionAcceptancePress = true;
		}

		private static Size GetTextSize(TextBlock txtBlock)
		{
			// Measured with the family's first typeface at the block's current font size; the
			// block's weight and style are not passed in.
			System.Windows.Media.Typeface wpfTypeface = System.Linq.Enumerable.First<System.Windows.Media.Typeface>(txtBlock.FontFamily.GetTypefaces());
			System.Windows.Media.FormattedText ft = new System.Windows.Media.FormattedText(txtBlock.Text, System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, wpfTypeface, txtBlock.FontSize, System.Windows.Media.Brushes.Blue);
			return new Size(ft.Width, ft.Height);
		}
	}
}
