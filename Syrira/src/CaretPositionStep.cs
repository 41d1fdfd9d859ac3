/*
 * Finds where the overlay window goes, starting from the caret. The caret comes from the adapter's
 * override when one is given, otherwise from a native lookup, and an empty caret ends the step
 * with false. The raw pixel point is stored for later steps such as background sampling. It is
 * then converted to WPF units and shifted by rendering mode, flow direction and text block size,
 * so RenderingModeStep, FlowDirectionStep and TextBlockSizeStep must already have run.
 */
using System;
using Syrira.Applications.CaretG2.UI.IntelligetCaret2;
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.Out;
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.In;
using System.Windows;
using Syrira.Applications.ControlCenter3.Core.Extensions;


internal class CaretPositionStep : PresentationStepBase
{
	public override bool Apply()
	{
		WinformPoint winformCaretPosition;
		
		if (SuggestionInput.Override_CaretPosition == null)
		{
			// Calulate WinformCaretPosition via interop
			winformCaretPosition = Native_CaretPosition_Finder.Instance.ReadOnly_GetCaretPosition();
		}
		else
		{
			// Use data from Adapter
			winformCaretPosition = new WinformPoint(SuggestionInput.Override_CaretPosition.X, SuggestionInput.Override_CaretPosition.Y);
		}


		// Caret should not be an empty object
		if (winformCaretPosition.IsEmpty()) return false;
		// This is stored before any correction, so readers of this value get the untransformed
		// pixel position.
		PresenterRequest.Window_CaretPosition_Winform = winformCaretPosition;

		
		// Convert to Wpf Coordinate
		var windowsDraftPoint = new Point(winformCaretPosition.Winform_X, winformCaretPosition.Winform_Y);
		// The conversion goes through the overlay window, so OverlayWindow must be set.
		var windowsDraftPointInWpfTransform = this.OverlayWindow.TransformPixelPositionToWpfPosition(windowsDraftPoint);


		// Apply Desginal Corrections
		if (PresenterRequest.Visual_RenderingMode == RenderingMode.Inline)
		{
			// In right-to-left inline mode the point moves left by the measured width, which
			// TextBlockSizeStep doubles for inline text.
			if (PresenterRequest.FlowDirection == System.Windows.FlowDirection.RightToLeft)
			{
				// Reverse injectable section
				windowsDraftPointInWpfTransform.X -= PresenterRequest.Window_TextBlockSize_Wpf.Width;
			}
		}
		else if (PresenterRequest.Visual_RenderingMode == RenderingMode.Upward)
		{
			// With a 40 by 20 block and the default ratios, Upward moves the point up by 12 and
			// left by 20.
			var upwardInsertionYDelta = PresenterRequest.Window_TextBlockSize_Wpf.Height * UpwardHeightRatio;
			windowsDraftPointInWpfTransform.Y -= upwardInsertionYDelta;

			var upwardInsertionXDelta = (PresenterRequest.Window_TextBlockSize_Wpf.Width * UpwardWidthRatio);
			windowsDraftPointInWpfTransform.X -= upwardInsertionXDelta;
		}

		// X can not be negetive
		var negativeXDeltaScreenXLessThanZero = System.Windows.Forms.SystemInformation.VirtualScreen.Left;
		// VirtualScreen.Left is negative when a monitor lies left of the primary one; after
		// conversion its absolute value is added to X, shifting the point right by that offset in
		// WPF units.
		var negativeXDeltaFormatted = this.OverlayWindow.TransformXPosition(negativeXDeltaScreenXLessThanZero);
		if (negativeXDeltaFormatted < 0L) windowsDraftPointInWpfTransform.X += System.Math.Abs(negativeXDeltaFormatted);



		PresenterRequest.Window_Position_Wpf = windowsDraftPointInWpfTransform;
		return true;
	}

	/// <summary>
	/// These are the fractions of the block height and width used for the Upward shift.
	/// </summary>
	internal double UpwardHeightRatio = 0.6;
	internal double UpwardWidthRatio = 0.5;
}
