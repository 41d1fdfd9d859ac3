/*
 * Starts the setup application by copying any command-line arguments into a list, passing them to
 * a new MainWindow, and shutting the application down when that window closes.
 */
namespace Syrira.Deployment.UniversalSetup
{
    #region

    using System.Collections.Generic;
    using System.Windows;

    using Syrira.Infra.CommonExtensions;

    using Application = System.Windows.Application;

    #endregion

    /// <summary>
    ///   Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        #region Methods

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // The list is always created, so MainWindow gets a non-null list even when no
            // arguments arrive.
            var receivedCommandLineArguments = new List<string>();

            if (e.Args.SafeAny())
            {
                receivedCommandLineArguments.AddRange(e.Args);
            }

            var window = new MainWindow { ReceivedCommandLineArguments = receivedCommandLineArguments };
            // Closing this window ends the whole application through an explicit Shutdown.
            window.Closed += (o, args) => this.Shutdown();
            window.Show();
        }

        #endregion
    }
}
