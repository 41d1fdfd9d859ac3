/*
 * Chooses the text shown in the overlay and the text injected at the caret. It fails when the
 * suggestion, the word list or the computed injectable text is empty. The injectable part depends
 * on the type of the last token before the caret: punctuation keeps the whole suggestion, while a
 * token in a spelling mode has its typed beginning removed. Inline mode shows exactly what it
 * injects; Upward mode shows the full suggestion, formatted first for spelling corrections. It
 * reads Visual_RenderingMode, so RenderingModeStep runs first.
 */
using System;
using System.Linq;
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.Out;
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.In;
using Syrira.Infra.CommonExtensions;
using Syrira.Model.TextAnalysis.Token.Analysis;
using Syrira.Adapter.CentralWcfConnector.SuggestionMakerWcfRef;


internal class ContentStep : PresentationStepBase
{
	public override bool Apply()
	{
		if (SuggestionInput.Suggestion.IsNullOrEmpty()) return false;
		if (SuggestionInput.TextBlock_Wordgram.IsNullOrEmpty()) return false;

		var roughSuggestion = SuggestionInput.Suggestion;
		var injectableSuggestion = FinalizeTextForRendering_InlineInjectableSection();

		
		if (injectableSuggestion.IsNullOrEmpty()) return false;


		if (PresenterRequest.Visual_RenderingMode == RenderingMode.Inline)
		{
			PresenterRequest.Content_TextToInject = injectableSuggestion;
			PresenterRequest.Content_TextToPresent = injectableSuggestion;
		}

		if (PresenterRequest.Visual_RenderingMode == RenderingMode.Upward)
		{
			// For spelling corrections the shown text is built by formatting the suggestion into a
			// template string, and the injected text stays unchanged.
			if (SuggestionInput.IsSpellingCorrection) roughSuggestion = StringExtentions.SafeFormat(Module1.hr<String>(179794183), roughSuggestion);
			
			PresenterRequest.Content_TextToPresent = roughSuggestion;
			PresenterRequest.Content_TextToInject = injectableSuggestion;
		}


		return true;
	}

	private string FinalizeTextForRendering_InlineInjectableSection()
	{
		var modelSuggestion = SuggestionInput.Suggestion;

		// Apply has already rejected an empty word list, so Last() always has an element here.
		var lastToken = SuggestionInput.TextBlock_Wordgram.Last();
		if (lastToken.IsNullOrEmpty()) return null;

		var AdaptedTextType = SuggestionAnalysisExtensions.DetectSuggestionType(lastToken);

		if (AdaptedTextType == SuggestionType.Punctuation) return modelSuggestion;

		if (AdaptedTextType == SuggestionType.Token)
		{
			// Make sure the last part in the alighed suggestio exists correctly also in teh snapshot
			var finalToken = TokenAnalyzer.KernelizeTheBeginningOfToken(lastToken);
			if (finalToken.IsNullOrEmpty()) return null;

			// Only the spelling modes trim the suggestion; other modes fall through to the full
			// suggestion.
			if (SuggestionInput.PredictionMode == PredictionMode.Spelling || SuggestionInput.PredictionMode == PredictionMode.SpellingAndPrediction)
			{
				// When the token ends with the string from Module1.ht, the suggestion is injected
				// whole.
				if (finalToken.EndsWith(Module1.ht<String>(1217854335))) return modelSuggestion;
				// This removes as many leading characters as finalToken has: with finalToken "hel"
				// and suggestion "hello", "lo" is injected. A suggestion shorter than the token
				// gives null, so Apply returns false.
				if (modelSuggestion.SafeLength() >= finalToken.SafeLength()) return modelSuggestion.Substring(finalToken.Length);
				return null;
			}
		}

		
		return modelSuggestion; 
	}
}
