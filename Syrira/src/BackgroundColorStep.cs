/*
 * Sets the document background color and a dark-mode flag on the presenter request by sampling the
 * screen pixel at the caret. It reads Window_CaretPosition_Winform, so CaretPositionStep must have
 * filled it first. The sampled color is cached in instance fields and sampled again only when
 * ShouldBackgoundColorBeRefreshed allows it; otherwise the last sample is reused. The packed int
 * is split into WPF color channels, and a weighted luminance decides between dark and bright.
 */
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.In;
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.Out;
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.Evaluators.List.NativeApi;
using Syrira.Infra.CommonExtensions;
using System;
using System.Windows.Media;

internal class BackgroundColorStep : PresentationStepBase
{
	public override bool Apply()
	{
		var candidatePoint = PresenterRequest.Window_CaretPosition_Winform;


		// Refresh background color if
		if (ShouldBackgoundColorBeRefreshed())
		{

			// The sampler returns a packed RGB int, which ConvertColorToWpfColor reads with red in
			// bits 16–23, green in 8–15 and blue in 0–7.
			latestColor = Native_BackgroundSampler.EvaluateBackgroundRGBColor(new System.Drawing.Point(candidatePoint.Winform_X, candidatePoint.Winform_Y));
			lastAdapterName = SuggestionInput.AdapterName;
			// Recording the adapter and the time here is what lets later calls skip sampling.
			lastUpdateInstant = DateTime.Now;
		}


		var backgroundColor = ConvertColorToWpfColor(latestColor);
		PresenterRequest.Visual_DocumentBackColor = backgroundColor;
		PresenterRequest.Visual_IsInDarkMode = DetermineBackgroundBrightness(backgroundColor) == BrightnessType.Dark;


		return true;
	}

	private bool ShouldBackgoundColorBeRefreshed()
	{
		// lastAdapterName starts at 0, so the first call always samples, and an adapter whose
		// value is 0 samples on every call.
		if (lastAdapterName == 0) return true;
		if (SuggestionInput.IsBackgroundDetectionRequired) return true;
		if (SuggestionInput.AdapterName != lastAdapterName) return true;
		// A cached color older than 60 seconds is sampled again.
		if (lastUpdateInstant.RelativeToNow().TotalSeconds > (1*60)) return true;

		return false;
	}
	/// <summary>
	/// Starting one day in the past makes the age test true from the start.
	/// </summary>
	private DateTime lastUpdateInstant = DateTime.Now - TimeSpan.FromDays(1);
	

	int latestColor;
	byte lastAdapterName;


	Color ConvertColorToWpfColor(int rgb)
	{
		// Alpha is forced to opaque; for rgb 0x336699 this gives R 0x33, G 0x66, B 0x99.
		return Color.FromArgb(
				(Byte)255,
				(Byte)(rgb >> 16 & 255),
				(Byte)(rgb >> 8 & 255),
				(Byte)(rgb >> 0 & 255));
	}


	internal enum BrightnessType
	{
		Dark, Bright
	}

	BrightnessType DetermineBackgroundBrightness(Color rgb)
	{
		var R = rgb.R;
		var G = rgb.G;
		var B = rgb.B;


		var Pr = .299;
		var Pg = .587;
		var Pb = .114;

		// P is a weighted luminance from 0 to 255; gray (128,128,128) gives 128/255 ≈ 0.502, which
		// is Bright, while (127,127,127) gives ≈ 0.498, which is Dark.
		var P = Pr * R + (Pg * G + Pb * B);

		var bitmapContrast = P / 255;

		var contrastTreshold = 0.5;

		if (bitmapContrast > contrastTreshold) return BrightnessType.Bright;
		return BrightnessType.Dark;
	}
}
