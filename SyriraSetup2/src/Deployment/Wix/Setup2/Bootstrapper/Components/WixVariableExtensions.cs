using System;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Syrira.Deployment.Wix.Setup2.Bootstrapper.Components
{
	public static class WixVariableExtensions
	{
		//-------------------------------------------------------------------------------
		public const String WixVariable_WixInstallerVersion = "WixBundleVersion";
		//-------------------------------------------------------------------------------
		public const String WixVariable_SyriraPersonalFolderPath = "SyriraPersonalFolderPath";
		public static void SetVariable_InstallationFolder(this BootstrapperApplication app, String value)
		{
			app.Engine.StringVariables[WixVariable_SyriraPersonalFolderPath] = value;
		}
		//-------------------------------------------------------------------------------
		public static Boolean WasApplyCompletedSuccessfully(this ApplyCompleteEventArgs args)
		{
			// Only exactly 0 counts as success. Any other status, positive or negative, counts as
			// an error.
			return args.Status == 0;
		}
		public static Boolean HasApplyCompletedWithErrors(this ApplyCompleteEventArgs args)
		{
			return !args.WasApplyCompletedSuccessfully();
		}
		//-------------------------------------------------------------------------------
		/// <summary>
		/// Up to version 5: 5.01 for Version 5.1 (One for major, two places for minor).
		/// From version 6: major, then minor and build written together (6.10 for Version 6.1.0)
		/// </summary>
		/// <param name="version"></param>
		/// <returns>The friendly version string, or an empty string for no version</returns>
		public static String ToFriendlyString(this Version version)
		{
			if (version == null)
				return String.Empty;
			// 5.1 gives "5.01", and 4.12 gives "4.12".
			if (version.Major <= 5)
				return String.Format("{0}.{1:00}", version.Major, version.Minor);
			// 6.1.0 gives "6.10", while 6.1.10 and 6.11.0 both give "6.110". A Version with no
			// build, such as 6.1, gives "6.1-1".
			return String.Format("{0}.{1}{2}", version.Major, version.Minor, version.Build);
		}
	}
}
