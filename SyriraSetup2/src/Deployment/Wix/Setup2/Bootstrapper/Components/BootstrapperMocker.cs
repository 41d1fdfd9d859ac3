/*
 * Produces installation details and a progress run without the engine. MockInstallationDetails
 * turns on IsInMockMode and reports installer version 6.1 with no existing install.
 * ExecuteScenario reports progress on a pool thread.
 */
using System;
using System.Threading;
using Syrira.Infra.PortableLibrary.CoreExtensions;

namespace Syrira.Deployment.Wix.Setup2.Bootstrapper.Components
{
	public class BootstrapperMocker
	{
		public static volatile BootstrapperMocker Instance = new BootstrapperMocker();
		private BootstrapperMocker() { }

		public Boolean IsInMockMode { get; set; }

		public InstallationDetails MockInstallationDetails()
		{
			IsInMockMode = true;
			Version PackageInstallerVersion = new Version(6, 1);
			return InstallationDetails.Create(PackageInstallerVersion, null);
		}

		public void ExecuteScenario(
			Action<Double> progressEventHandler,
			Action successEventHandler,
			Action<AbortReason> abortedOrErrorEventHandler = null)
		{
			ThreadPool.QueueUserWorkItem(state =>
			{
				// Reports 1 to 100 about 10 ms apart, so a full run takes at least a second. A
				// cancellation request ends the loop with no success call.
				for (Int32 i = 1; i <= 100; i++)
				{
					progressEventHandler(i);
					Thread.Sleep(10);
					if (BootstrapperAdapterV2.Instance.ExecutionState == ScenarioExecutionState.RequestedCancellation)
					{
						return;
					}
				}
				successEventHandler();
			});
		}
	}
}
