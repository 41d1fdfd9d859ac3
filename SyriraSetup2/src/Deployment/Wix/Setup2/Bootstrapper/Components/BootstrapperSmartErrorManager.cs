/*
 * Logs installer errors and shows at most one error dialog per manager. The two event overloads
 * format an engine error or an apply result, together with the current installation scenario, and
 * pass the text to the string overload. That overload logs it and, unless running under the SYSTEM
 * account, shows the dialog on the main window's thread and marks the scenario end in telemetry.
 */
using System;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Syrira.Deployment.WiX.Setup.Extensions;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;

namespace Syrira.Deployment.Wix.Setup2.Bootstrapper.Components
{
	public class BootstrapperSmartErrorManager
	{
		//-------------------------------------------------------------------------------
		public static BootstrapperSmartErrorManager Create()
		{
			return new BootstrapperSmartErrorManager();
		}
		//-------------------------------------------------------------------------------
		private bool PresentedErrorToUser { get; set; }
		internal bool HasErrorBeenShownToUser()
		{
			return PresentedErrorToUser;
		}
		internal void SmartDisplayErrorToUser(ErrorEventArgs args)
		{
			var errorString =
				("[GENERAL INSTALLATION ERROR] " +
				"ErrorCode={0}, " +
				"ErrorType={1}, " +
				"ErrorMessage={2} (Scenario={3})").SafeFormat(
				args.ErrorCode,
				args.ErrorType,
				args.ErrorMessage,
				BootstrapperAdapterV2.Instance.InstallationMetadata.InstallationScenario.ToString());

			// A refused elevation is logged without the scenario text. It never shows a dialog or
			// sets the shown flag.
			if (args.ErrorType == ErrorType.Elevate)
			{
				BootstrapperAdapterLogger.WixLogError("The user didn't allowed the installer to run as an administrator");
				return;
			}

			SmartDisplayErrorToUser(errorString);
		}
		internal void SmartDisplayErrorToUser(ApplyCompleteEventArgs args)
		{
			var errorString =
				("[APPLY INSTALLATION ERROR] " +
				"Restart = {0}, " +
				"Result = {1}, " +
				"Status = {2} (Scenario={3})").SafeFormat(
				args.Restart.ToString(),
				args.Result,
				args.Status,
				BootstrapperAdapterV2.Instance.InstallationMetadata.InstallationScenario.ToString());
			SmartDisplayErrorToUser(errorString);
		}
		internal void SmartDisplayErrorToUser(String errorString)
		{
			BootstrapperAdapterLogger.WixLogError(errorString);

			// WARNING: From here we might hang!! :(( whether we run from "SYSTEM" account!!
			if (SyriraExtensions.IsRunningFromSystemAccount())
			{
				// If running from System (e.g. from some batch) and some error shows - then it is lost - Windows_Main will have not owner and will have IsVisible and hang
				return;
			}

			var wp = BootstrapperAdapterV2.Instance.Window;
			// The flag is set before the dialog is queued, so any later error is only logged.
			// Under SYSTEM the flag stays false, and HasErrorBeenShownToUser reports false.
			if (!PresentedErrorToUser)
			{
				PresentedErrorToUser = true;
				wp.CrossThreadExecute(() =>
				{
					ErrorDialogWindow.Error(errorString);
					// The scenario end is marked only when a dialog is shown, and after the dialog
					// call.
					BootstrapperAdapterV2.Instance.Telemetry.MarkScenarioEnd(); // MUST
                });
			}
		}
	}
}
