/*
 * Plays a single-line scene: it types a phrase, offers a multi-word inline prediction and waits
 * for an acceptance key. It then fills in the rest of the line and calls completed half a second
 * later. As in the other scenes, acceptance keys are enabled only where the repository has a
 * helper image.
 */
using System;
namespace Syrira.Applications.ControlCenter3.Core.Managers.Tutorial
{
	public class TextMotion_02_OverTimeLearningTypingPatterns_Manager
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

		public static TextMotion_02_OverTimeLearningTypingPatterns_Manager Create(TextMotionRepository r)
		{
			return new TextMotion_02_OverTimeLearningTypingPatterns_Manager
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
				mgr.ManuallyType("i want", delegate
				{
					mgr.InlineSuggest("to see coding in action", delegate
					{
						R.ShowHelperCue(VisualCueType.PressTabToAccept_MultiWordPredictions);
						mgr.PromptTabPress(delegate
						{
							R.HideHelperCue(VisualCueType.PressTabToAccept_MultiWordPredictions);
							mgr.HideSuggestion();
							// The line is finished with different words than the prediction that
							// was accepted.
							mgr.FastType(" in law school");
							// The followup fires half a second after FastType starts, since
							// FastType takes no callback.
							mgr.Delay(0.5, completed);
						});
					});
				});
			});
		}
	}
}
