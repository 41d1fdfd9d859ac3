/*
 * Copies the font name and italic flag to the presenter and computes the WPF font size. The step
 * fails on an empty name, a size near zero or below 1, a zero zoom, or a DPI factor near zero. The
 * size is the source size times zoom percent over 100, times a mode scale, times the DPI factor,
 * and is raised to MinimumFontSize when smaller. It reads Visual_RenderingMode, so
 * RenderingModeStep runs first.
 */
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.In;
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.Out;
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.Evaluators.List.NativeApi;
using Syrira.Infra.CommonExtensions;

internal class FontStep : PresentationStepBase
{
	public override bool Apply()
	{
		if (SuggestionInput.FontName.IsNullOrEmpty()) return false;
		if (SuggestionInput.FontSize.IsWithinEpsilonDistance(0, 0.0001)) return false;

		PresenterRequest.Font_FontName = SuggestionInput.FontName;
		PresenterRequest.Font_IsFontItalicized = SuggestionInput.FontIsItalic;


		return Evaluate_FontSize();
	}


	private bool Evaluate_FontSize()
	{
		if (SuggestionInput.FontSize < 1) return false;
		if (SuggestionInput.ZoomFactor == 0) return false;

		var inSize = SuggestionInput.FontSize;
		var inZoom = (float)SuggestionInput.ZoomFactor / 100;
		
		var stateFactor = PresenterRequest.Visual_RenderingMode == RenderingMode.Inline ? InlineFontScale : UpwardFontScale;
		
		// The returned factor scales the font size; the out value is stored separately as
		// Visual_ScalingDpiFactor.
		var inDpiFactor = Native_DpiFontScalingFactor_Calculator.Instance.GetFontSizeDpiFactor(SuggestionInput.AdapterName, out double outDpiFactor);

		if (inDpiFactor.IsWithinEpsilonDistance(0, 0.0001)) return false;
		PresenterRequest.Visual_ScalingDpiFactor = outDpiFactor;

		// For example, size 11, zoom 100, Upward scale 0.7 and DPI factor 1.25 give 11 × 1 × 0.7 ×
		// 1.25 = 9.625.
		var outPoint = inSize * inZoom * stateFactor * inDpiFactor;

		// Size 8 at 50% zoom in Upward with factor 1 gives 2.8, which is raised to 6.
		if (outPoint < MinimumFontSize) outPoint = MinimumFontSize;

		PresenterRequest.Font_FontSize_Wpf = outPoint;
		return true;
	}


	internal double UpwardFontScale = 0.7;
	internal double InlineFontScale = 1.0;

	internal double MinimumFontSize = 6.0;
}
