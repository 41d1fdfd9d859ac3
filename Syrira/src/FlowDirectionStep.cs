/*
 * Sets the presenter's flow direction and whether the text direction matches the context. When the
 * adapter's direction is Unknown, the direction is detected from the last line up to the caret;
 * otherwise it comes from the last word. A detected direction wins over the adapter's, and a Null
 * result falls back to the adapter's. The match flag is read by RenderingModeStep.
 */
using System.Linq;
using System.Windows;
using Syrira.Model.TextAnalysis.Token.Analysis;
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.Out;
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.In;


internal class FlowDirectionStep : PresentationStepBase
{
	public override bool Apply()
	{
		var inDirection = SuggestionInput.TextDirection;
		var composeDirection = FindTextDirectionFromContext(inDirection);
		
		if (composeDirection == TextDirection.Null)
		{
			PresenterRequest.FlowDirection = ConvertTextDirectionToUITextFlowDirection(inDirection);
		}
		else
		{
			PresenterRequest.FlowDirection = ConvertTextDirectionToUITextFlowDirection(composeDirection);
		}


		// && binds tighter than ||, so this is true when the input is Unknown and detection found
		// a direction, or when detection agrees with the input; input RTL with an LTR last word
		// gives false.
		PresenterRequest.Content_TextAndAlignmentMatchingFlowDirection = inDirection == TextDirection.Unknown && composeDirection != TextDirection.Null || inDirection == composeDirection;

		return true;
	}

	private TextDirection FindTextDirectionFromContext(TextDirection inDirection)
	{
		if (inDirection == TextDirection.Unknown)
		{
			return TokenAnalyzer.TakeLastLine(SuggestionInput.TextBlock_FullText, SuggestionInput.TextBlock_CaretPositionInBlock).FindTextDirection();
		}
		else
		{
			// Expects TextBlock_Wordgram to hold at least one entry.
			return (SuggestionInput.TextBlock_Wordgram.Last()).FindTextDirection();
		}
	}

	private FlowDirection ConvertTextDirectionToUITextFlowDirection(TextDirection textDirection)
	{
		switch (textDirection)
		{
			case TextDirection.LTR:
				return System.Windows.FlowDirection.LeftToRight;
				
			case TextDirection.RTL:
				return System.Windows.FlowDirection.RightToLeft;
		}

		// Any other value, Unknown and Null included, becomes left-to-right.
		return System.Windows.FlowDirection.LeftToRight;
	}
}
