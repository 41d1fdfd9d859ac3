using System.Windows.Threading;
using Syrira.Deployment.Wix.Setup2;
using Syrira.Deployment.Wix.Setup2.Bootstrapper;
using Syrira.Deployment.Wix.Setup2.Bootstrapper.Components;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

[assembly: BootstrapperApplication(typeof(WixBootstrapperApplicationWrapper.SyriraBootstrapperApplication))]

namespace WixBootstrapperApplicationWrapper
{
    /// <summary>
    /// The application burn loads (named by BootstrapperCore.config and the assembly attribute).
    /// Run connects the adapter, shows the setup window until it closes and quits the engine.
    /// </summary>
    public class SyriraBootstrapperApplication : BootstrapperApplication
    {
        protected override void Run()
        {
            BootstrapperAdapterLogger.ConnectAppToLogger(this);

            BootstrapperAdapterV2.Instance.ConnectBootstrapper(this);

            var window = new Windows_Main();
            BootstrapperAdapterV2.Instance.SetWindow(window);

            window.Closed += (sender, args) => Dispatcher.CurrentDispatcher.InvokeShutdown();
            window.Show();

            Dispatcher.Run();

            Engine.Quit(BootstrapperAdapterV2.Instance.ExecutionState == ScenarioExecutionState.Completed ? 0 : 1);
        }
    }
}
