/*
 * Plays the first tutorial scene as three text lines, each with its own SingleTextMotionManager
 * over the repository's blocks, chained through followup callbacks. Line one types, offers an
 * inline prediction and waits for an acceptance key. Line two types a word and shows a correction
 * above it before waiting again. Line three only types, and completed runs half a second later.
 */
using System;
namespace Syrira.Applications.ControlCenter3.Core.Managers.Tutorial
{
	public class TextMotion_01_WelcomeToNextGeneration_Manager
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

		public static TextMotion_01_WelcomeToNextGeneration_Manager Create(TextMotionRepository r)
		{
			return new TextMotion_01_WelcomeToNextGeneration_Manager
			{
				R = r
			};
		}

		public void StartMotion(Action completed)
		{
			R.VisuallyInitialize();
			// A key counts as acceptance only when the repository provides its helper image; a
			// null image disables that key.
			bool allowTab = R.HelperImage_TabKey != null;
			bool allowEnter = R.HelperImage_EnterKey != null;
			bool allowRightArrow = R.HelperImage_RightArrowKey != null;
			SingleTextMotionManager mgr = SingleTextMotionManager.Create(R.TypeBlock1, R.SuggestBlock1, R.DelayBlock, R.Caret, R.Window, allowTab, allowEnter, allowRightArrow);
			mgr.StartCaret();
			mgr.Delay(1.0, delegate
			{
				mgr.ManuallyType("i am", delegate
				{
					mgr.InlineSuggest("very happy", delegate
					{
						R.ShowHelperCue(VisualCueType.PressTabToAccept_Predictions);
						mgr.PromptTabPress(delegate
						{
							R.HideHelperCue(VisualCueType.PressTabToAccept_Predictions);
							mgr.HideSuggestion();
							mgr.FastType(" rooror he");
							// Created only after the first acceptance, so its key handler joins
							// the listener then; all three managers share the delay block, caret
							// and window.
							SingleTextMotionManager mgr2 = SingleTextMotionManager.Create(R.TypeBlock2, R.SuggestBlock2, R.DelayBlock, R.Caret, R.Window, allowTab, allowEnter, allowRightArrow);
							mgr2.Delay(0.5, delegate
							{
								mgr2.ManuallyType("enjoyed", delegate
								{
									// The correction is the typed word itself, shown smaller and
									// above the line.
									mgr2.UpperSuggest("enjoyed", delegate
									{
										R.ShowHelperCue(VisualCueType.PressTabToAccept_SpellingCorrections);
										mgr2.PromptTabPress(delegate
										{
											R.HideHelperCue(VisualCueType.PressTabToAccept_SpellingCorrections);
											mgr2.HideSuggestion();
											mgr2.FastType(" the experience of");
											SingleTextMotionManager singleTextMotionManager = SingleTextMotionManager.Create(R.TypeBlock3, R.SuggestBlock3, R.DelayBlock, R.Caret, R.Window, allowTab, allowEnter, allowRightArrow);
											singleTextMotionManager.Delay(0.5, delegate
											{
												singleTextMotionManager.ManuallyType("typing in a decade", delegate
												{
													singleTextMotionManager.Delay(0.5, completed);
												});
											});
										});
									});
								});
							});
						});
					});
				});
			});
		}
	}
}
