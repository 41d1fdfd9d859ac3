/*
 * Plays a single-line scene: it types a phrase, shows a one-word inline prediction and waits for
 * an acceptance key. It then appends more text and calls completed one second later. As in the
 * other scenes, only keys whose helper image exists in the repository can accept.
 */
using System;
namespace Syrira.Applications.ControlCenter3.Core.Managers.Tutorial
{
	public class TextMotion_03_AndWillGraduallyOfferLongerPredictions_Manager
	{
		private TextMotionRepository r;

		private TextMotionRepository R
		{
			get
			{
				return r;
			}
			set
			{
				r = value;
			}
		}

		public static TextMotion_03_AndWillGraduallyOfferLongerPredictions_Manager Create(TextMotionRepository r)
		{
			return new TextMotion_03_AndWillGraduallyOfferLongerPredictions_Manager
			{
				R = r
			};
		}

		public void StartMotion(Action completed)
		{
			R.VisuallyInitialize();
			bool allowTab = R.HelperImage_TabKey != null;
			bool allowEnter = R.HelperImage_EnterKey != null;
			bool allowRightArrow = R.HelperImage_RightArrowKey != null;
			SingleTextMotionManager mgr = SingleTextMotionManager.Create(R.TypeBlock1, R.SuggestBlock1, R.DelayBlock, R.Caret, R.Window, allowTab, allowEnter, allowRightArrow);
			mgr.StartCaret();
			mgr.Delay(0.5, delegate
			{
				mgr.ManuallyType("for school", delegate
				{
					mgr.InlineSuggest("assignments", delegate
					{
						R.ShowHelperCue(VisualCueType.PressTabToAccept_MultiWordPredictions);
						mgr.PromptTabPress(delegate
						{
							R.HideHelperCue(VisualCueType.PressTabToAccept_MultiWordPredictions);
							mgr.HideSuggestion();
							// The appended text follows the accepted prediction, which is hidden
							// first.
							mgr.FastType(" on the history of china");
							// The wait starts right after FastType is called, because FastType
							// takes no callback.
							mgr.Delay(1.0, completed);
						});
					});
				});
			});
		}
	}
}
