using System;
using System.Threading;
using Syrira.Deployment.Wix.Setup2;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Syrira.Infra.PortableLibrary.CoreExtensions;

namespace Syrira.Deployment.Wix.Setup2.Bootstrapper.Components
{
	public static class BootstrapperMetadataFinder
	{
		//-------------------------------------------------------------------------------
		public static InstallationDetails DetectInstallationMetadata()
		{
			BootstrapperAdapterLogger.WixLogInfo("BootstrapperMetadataFinder: Detecting Installation Metadata");

			var c_app = BootstrapperAdapterV2.Instance.App;
			Version CrossExistingVersion = null;
			Version PackageInstallerVersion = null;

			// Reading the WixBundleVersion - in order that we can know the version of the setup itself being run now:
			if (c_app.Engine.StringVariables.Contains(WixVariableExtensions.WixVariable_WixInstallerVersion))
			{
				// Version.Parse throws on a malformed value, and nothing here catches it.
				PackageInstallerVersion = Version.Parse(c_app.Engine.StringVariables[WixVariableExtensions.WixVariable_WixInstallerVersion]);
			}

			// Then query the Engine for finding the above..
			c_app.DetectRelatedBundle += (sender, args) =>
			{
				// WORKS FOR FULL, TRACE!
				// Will trigger Only 1 related bundle has been detected (FULL / TRACE)
				CrossExistingVersion = args.Version;
			};
			// A related bundle's version wins. Only when none was reported does a present Syrira
			// package count as an installed copy of this installer's own version.
			c_app.DetectPackageComplete += (sender, args) =>
			{
				// WORKS FOR BASE INSTALLATION!
				// Specifically "PackageState.Present" only for Detection of BASE Installation Version
				// Will trigger 2 times maximum (FULL, BASE[WixBundleVersion]) or 3 times maximum (TRACE, FULL, BASE[WixBundleVersion])
				if (args.PackageId == "Syrira" &&
					args.State == Microsoft.Tools.WindowsInstallerXml.Bootstrapper.PackageState.Present)
				{
					if (CrossExistingVersion == null)
					{
						CrossExistingVersion = PackageInstallerVersion;
					}
				}
			};

			// When detection is completed, we can examine the installation metadata and make our decision:
			var wait = true;
			c_app.DetectComplete += (sender, args) =>
			{
				wait = false;
			};
			c_app.Engine.Detect();
			// Polls every 50 ms with no timeout. If DetectComplete never fires, this never
			// returns.
			while (wait) { Thread.Sleep(50); }
			if (PackageInstallerVersion != null &&
				PackageInstallerVersion.ToFriendlyString().WithStringContent())
			{
				BootstrapperAdapterLogger.WixLogInfo("BootstrapperMetadataFinder: Detected INSTALLER Version = {0}".SafeFormat(
					PackageInstallerVersion.ToFriendlyString()));
			}
			if (CrossExistingVersion != null &&
				CrossExistingVersion.ToFriendlyString().WithStringContent())
			{
				BootstrapperAdapterLogger.WixLogInfo("BootstrapperMetadataFinder: Detected EXISTING Version = {0}".SafeFormat(
					CrossExistingVersion.ToFriendlyString()));
			}

			// Finish and evalue the results:
			var result = InstallationDetails.Create(PackageInstallerVersion, CrossExistingVersion);
			// A null existing version means nothing installed was detected.
			return result;
		}
	}
}
