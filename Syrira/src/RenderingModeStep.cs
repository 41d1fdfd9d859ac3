/*
 * Decides whether the suggestion is shown Inline or Upward, or suppressed as None, and returns
 * false for None. Inline needs only strong delimiters from the caret to the line end, a matching
 * flow direction and no spelling correction. A switch from a stored Inline to Upward outside
 * spelling correction becomes None when it comes within a detection-time-based window of the last
 * stored decision. It reads the flag set by FlowDirectionStep, and the instance must persist
 * between calls for the stored decision to matter.
 */
using System;
using Syrira.Infra.CommonExtensions;
using Syrira.Model.TextAnalysis.Token.Analysis;
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.Out;
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.In;


internal class RenderingModeStep : PresentationStepBase
{
	public override bool Apply()
	{
		UpdateRenderingMode();
		PostProcess_VisualRenderingMode();
		
		return PresenterRequest.Visual_RenderingMode != RenderingMode.None;
	}

	public void UpdateRenderingMode()
	{
		var isStationaryAndStrongContext = HasOnlyStrongDelimitersUntilNewLine();

		if (!isStationaryAndStrongContext || !PresenterRequest.Content_TextAndAlignmentMatchingFlowDirection || SuggestionInput.IsSpellingCorrection)
		{
			PresenterRequest.Visual_RenderingMode = RenderingMode.Upward;
		}
		else
		{
			PresenterRequest.Visual_RenderingMode = RenderingMode.Inline;
		}


		// Space injection follows only the context and direction tests, so it can be true even
		// when spelling correction forces Upward.
		PresenterRequest.Content_SuggestionShouldBeInjectedWithSpace = isStationaryAndStrongContext && PresenterRequest.Content_TextAndAlignmentMatchingFlowDirection;
	}


	RenderingMode? renderingMode_Latest;
	DateTime renderingMode_LatestTime;

	private void PostProcess_VisualRenderingMode()
	{
		if (renderingMode_Latest.HasValue)
		{
			var c1 = renderingMode_Latest == RenderingMode.Inline;
			var c2 = PresenterRequest.Visual_RenderingMode == RenderingMode.Upward;
			var c3 = !SuggestionInput.IsSpellingCorrection;

			if (c1 && c2 && c3)
			{
				var secondsFromLastTime = renderingMode_LatestTime.RelativeToNow().TotalSeconds;

				var validityDuration_ms = CalculateValidityDuration_ms_AccordingToDetectionTime();

				// Elapsed seconds are compared with the returned value directly, so 0.4 means 0.4
				// seconds; if detection took 30 ms and Inline was stored 0.3 s ago, 0.3 < 0.4
				// gives None.
				if (secondsFromLastTime < validityDuration_ms)
				{
					PresenterRequest.Visual_RenderingMode = RenderingMode.None;
				}
			}
		}


		// Store if the decision is the final result
		if (PresenterRequest.Visual_RenderingMode != RenderingMode.None)
		{
			// None is never stored, so a suppressed switch keeps being measured against the last
			// Inline decision and its time.
			renderingMode_Latest = PresenterRequest.Visual_RenderingMode;
			renderingMode_LatestTime = DateTime.Now;
		}
	}

	double CalculateValidityDuration_ms_AccordingToDetectionTime()
	{
		var dTime = SuggestionInput.DetectionTime_InMilliseconds;


		// Slower detection gives a longer window, from 0.2 up to 0.8.
		if (dTime < 15) return 0.2;
		if (dTime < 25) return 0.3;
		if (dTime < 50) return 0.4;
		if (dTime < 75) return 0.6;
		return 0.8;
	}

	private bool HasOnlyStrongDelimitersUntilNewLine()
	{
		return TokenAnalyzer.HaveOnlyStrongDelimitersFromCaretUntilNewLine(SuggestionInput.TextBlock_FullText, SuggestionInput.TextBlock_CaretPositionInBlock);
	}
}
