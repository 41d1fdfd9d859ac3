/*
 * Measures the presented text with WPF FormattedText, using the font name, size and flow direction
 * already on the presenter request and the current culture. The size is stored as
 * Window_TextBlockSize_Wpf, so FontStep and ContentStep must have run first. Inline mode doubles
 * the width.
 */
using System.Windows;
using System.Windows.Media;
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.Out;
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.In;


internal class TextBlockSizeStep : PresentationStepBase
{
	public override bool Apply()
	{
		PresenterRequest.Window_TextBlockSize_Wpf = MeasureTextBlock();

		return true;
	}


	public Size MeasureTextBlock()
	{
		var typeFace = new System.Windows.Media.Typeface(PresenterRequest.Font_FontName);
		var raw = new FormattedText(PresenterRequest.Content_TextToPresent, System.Globalization.CultureInfo.CurrentCulture, PresenterRequest.FlowDirection, typeFace, PresenterRequest.Font_FontSize_Wpf, System.Windows.Media.Brushes.Black);

		// Find the total text cell size
		Size totalSize;

		if (PresenterRequest.Visual_RenderingMode == RenderingMode.Inline)
		{
			// CaretPositionStep uses this width for the right-to-left inline shift, so that shift
			// is twice the text width.
			var doubleWidth = (raw.Width * 2);
			totalSize = new Size(doubleWidth, raw.Height);
		}
		else
		{
			totalSize = new Size(raw.Width, raw.Height);
		}
		
		return totalSize;
	}
}
