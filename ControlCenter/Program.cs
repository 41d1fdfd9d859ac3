// The Control Center program: starts the Control Center's core (ControlCenterStartup), writes its log to the console
// with each notification that comes due and the tray progress (its tray and windows are not among the files), and
// stops it when Enter is pressed.
// usage: Syrira.ControlCenter [dataFolder]   (a data folder given is registered as the product's data dir, as the
//        installer does: HKLM\SOFTWARE\Syrira\SyriraDatadir)
namespace Syrira.ControlCenter
{
    #region

    using System;
    using System.Diagnostics;
    using System.IO;
    using Microsoft.Win32;
    using Syrira.Applications.ControlCenter2.Startup;
    using Syrira.Applications.ControlCenter3.Core.Managers.Logging;
    using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
    using Syrira.Applications.ControlCenter3.Core.Managers.TrayProgressBar;

    #endregion

    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length > 0)
            {
                using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Syrira"))
                {
                    key.SetValue("SyriraDatadir", Path.GetFullPath(args[0]));
                }
            }

            Trace.Listeners.Add(new ConsoleTraceListener());
            Notifications_Scheduler_Manager.Instance.NotificationDue += name => ControlCenterLogger.Instance.Info("Notification due: " + name);
            TrayProgressBarManager.Instance.ProgressChanged += e => ControlCenterLogger.Instance.Info(string.Format("Tray progress: {0} {1}%", e.ProgressLabelString, e.ProgressPercentageValue));
            TrayProgressBarManager.Instance.ProgressCompleted += () => ControlCenterLogger.Instance.Info("Tray progress: none");

            ControlCenterStartup.Instance.Start();
            Console.WriteLine("Control Center started. Press Enter to stop.");
            Console.ReadLine();
            ControlCenterStartup.Instance.Shutdown();
            return 0;
        }
    }
}
