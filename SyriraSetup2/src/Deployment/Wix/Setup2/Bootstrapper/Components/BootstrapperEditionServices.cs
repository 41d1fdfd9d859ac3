/*
 * Reports the edition and brand the running bundle was built as, read from the WiX engine's
 * numeric variables SyriraEditionID and SyriraBrandID. Edition and Brand each read their value
 * once through the adapter's engine and cache it on the single shared Instance. A missing engine,
 * a missing variable or any exception gives Unknown or Default, and that fallback is cached as
 * well. The other methods combine the two values into a display name, a policy check, and the
 * decisions on automated installation and silent removal.
 */
using System;
using Syrira.Deployment.Wix.Setup2._PortableLibrary_;
using Syrira.Infra.CommonUtilities;

namespace Syrira.Deployment.Wix.Setup2.Bootstrapper.Components
{
	internal class BootstrapperEditionServices
	{
		internal static volatile BootstrapperEditionServices Instance = new BootstrapperEditionServices();
		private BootstrapperEditionServices()
		{
		}

		private SyriraEditionType? _CachedEdition { get; set; }
		internal SyriraEditionType Edition()
		{
			// The cache fills on the first call. Calling this before the engine exposes its
			// variables fixes the fallback for the rest of the run.
			if (!_CachedEdition.HasValue)
				_CachedEdition = GetEdition();
			return _CachedEdition.Value;
		}
		private static SyriraEditionType GetEdition()
		{
			try
			{
				if (BootstrapperAdapterV2.Instance.App != null &&
					BootstrapperAdapterV2.Instance.App.Engine != null &&
					BootstrapperAdapterV2.Instance.App.Engine.NumericVariables != null &&
					BootstrapperAdapterV2.Instance.App.Engine.NumericVariables.Contains("SyriraEditionID"))
				{
					return (SyriraEditionType)(Byte)BootstrapperAdapterV2.Instance.App.Engine.NumericVariables["SyriraEditionID"];
				}
			}
			catch (Exception) { }
			// Unreliable or developer way of detetcing the bundled edition
			return SyriraEditionType.Unknown;
		}

		private SyriraBrandType? _CachedBrand { get; set; }
		internal SyriraBrandType Brand()
		{
			if (!_CachedBrand.HasValue)
				_CachedBrand = GetBrand();
			return _CachedBrand.Value;
		}

		internal bool UploadStream_Allow_NumericalBasedSubmission()
		{
			return SyriraCyberSecurityPolicy.UploadStream_Allow_NumericalBasedSubmission(
				Edition(),
				Brand());
		}

		private static SyriraBrandType GetBrand()
		{
			try
			{
				if (BootstrapperAdapterV2.Instance.App != null &&
					BootstrapperAdapterV2.Instance.App.Engine != null &&
					BootstrapperAdapterV2.Instance.App.Engine.NumericVariables != null &&
					BootstrapperAdapterV2.Instance.App.Engine.NumericVariables.Contains("SyriraBrandID"))
				{
					return (SyriraBrandType)BootstrapperAdapterV2.Instance.App.Engine.NumericVariables["SyriraBrandID"];
				}
			}
			catch (Exception) { }
			// Unreliable or developer way of detetcing the bundled brand
			return SyriraBrandType.Default;
		}

		internal String BrandedEditionString()
		{
			var c_brand = Brand();
			// A branded bundle shows the brand's enum name with underscores turned into spaces,
			// instead of the edition; for example, a brand named Foo_Bar gives "Foo Bar".
			if (c_brand == SyriraBrandType.Default)
			{
				return Edition().ToString();
			}
			else
			{
				var str = c_brand.ToString();
				if (str.Contains("_"))
					str = str.Replace("_", " ");
				return str;
			}
		}

		internal bool IsSupportingAutomatedInstallation()
		{
			var c_edition = Edition();
			var c_brand = Brand();
			// The Business edition, or any brand other than Default, allows automated
			// installation.
			if (c_edition == SyriraEditionType.Business)
				return true;
			else if (c_brand != SyriraBrandType.Default)
				return true;
			else
				return false;
		}

		internal bool IsJustifyingSilentRemovalBeforeInstallation()
		{
			var c_edition = Edition();
			if (c_edition == SyriraEditionType.Business)
				return true;
			// Silent mode alone justifies removal, whatever the edition.
			if (BootstrapperAdapterV2.Instance.CommandLine.IsInSilentMode)
				return true;
			return false;
		}
	}
}
