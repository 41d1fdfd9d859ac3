/*
 * Stops and uninstalls the product's Windows services, repeating the whole pass until none of them
 * is detected or the retries run out. Each pass handles the neural service under each of its
 * possible names first and the central service second, with short pauses between steps.
 * StopService and UninstallService each check that the service exists, log progress and swallow
 * their own exceptions, so a pass never throws to its caller.
 */
using System;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using Syrira.Deployment.Uninstaller.Services;
using Syrira.Deployment.Wix.Setup2.Bootstrapper.Components;
using Syrira.Infra.PortableLibrary.CoreExtensions;

// ReSharper disable once CheckNamespace
namespace Syrira.Deployment.Wix.Setup2.SmartUninstaller
{
    public class Uninstaller_RemoveSyriraServices : SyriraUninstallerComponent
    {

        protected override string ComponentFriendlyName
        {
            get { return "WindowsServices";}
        }

        /// <summary>
        /// Every name in this array is checked and removed on each pass; names that are not
        /// installed are skipped without a log line.
        /// </summary>
        internal static string[] SYRIRA_NEURAL_SERVICES = new[] { "SyriraNeural", "Syrira Neural", "Syrira Neural Service" };
        internal static string SYRIRA_CENTRAL_SERVICE = "Syrira Service";

        protected override void InternalUninstallComponent()
        {
            // Pass 0 always runs, then up to three retries follow, each only while
            // IsAnyServiceInstalled still finds a service. For example, if the central service
            // survives every pass, passes 0 to 3 run, four in all, and no check follows the last
            // one.
            SingleIterationRemoveServices(0);

            for (var attempt = 1; attempt <= 3; attempt++)
            {
                if (!IsAnyServiceInstalled()) return;
                BootstrapperAdapterLogger.WixLogError("STILL DETECTED SOME UNINSTALLED SERVICES... TRYING AGAIN!");
                SingleIterationRemoveServices(attempt);
            }
        }

        private void SingleIterationRemoveServices(int attempt)
        {
            L("REMOVING SYRIRA SERVICES ATTEMPT #{0} ... STARTED".SafeFormat(attempt));
            L("TRYING TO STOP & REMOVE NEURAL SERVICE");
            // The neural services are removed before the central one, with a 1 second pause
            // between them and 1.5 seconds after.
            RemoveNeuralService();
            Thread.Sleep(TimeSpan.FromSeconds(1));
            L("TRYING TO STOP & REMOVE CENTRAL SERVICE");
            RemoveCentralService();
            Thread.Sleep(TimeSpan.FromSeconds(1.5));
            L("REMOVING SYRIRA SERVICES ATTEMPT #{0} ... COMPLETED".SafeFormat(attempt));
        }

        protected override void InternalPrepareForRemoval()
        {
        }

        private bool IsAnyServiceInstalled()
        {
            return SyriraServiceInstaller.ServiceIsInstalled(SYRIRA_CENTRAL_SERVICE) ||
                   SYRIRA_NEURAL_SERVICES.Any(SyriraServiceInstaller.ServiceIsInstalled);
        }
        private void RemoveCentralService()
        {
            try
            {
                // StopService does nothing when the service is not running, so an already stopped
                // service goes straight to UninstallService.
                if (SyriraServiceInstaller.ServiceIsInstalled(SYRIRA_CENTRAL_SERVICE))
                {
                    StopService(SYRIRA_CENTRAL_SERVICE);
                    UninstallService(SYRIRA_CENTRAL_SERVICE);
                }
                else
                {
                    L("Central Service WAS ALREADY REMOVED");
                }
            }
            catch (System.Exception getUnstallException)
            {
                L("Caught General Exception while trying to Remove Central Service. Details: {0}".SafeFormat(getUnstallException.ToString()));
            }           
        }

        private void RemoveNeuralService()
        {
            // One try covers the whole loop, so an exception from a status check ends this pass
            // for the remaining names; the next pass tries them again.
            try
            {
                foreach (var serviceName in SYRIRA_NEURAL_SERVICES)
                {
                    if (SyriraServiceInstaller.ServiceIsInstalled(serviceName))
                    {
                        StopService(serviceName);
                        UninstallService(serviceName);
                    }
                }
            }
            catch (System.Exception getUnstallException)
            {
                L("Caught General Exception while trying to Remove Neural Service. Details: {0}".SafeFormat(getUnstallException.ToString()));
            }
        }

        private void UninstallService(string serviceName)
        {
            if (!SyriraServiceInstaller.ServiceIsInstalled(serviceName)) return;
            
            try
            {
                L("Trying to UNINSTALL Service '{0}'".SafeFormat(serviceName));
                SyriraServiceInstaller.Uninstall(serviceName);
                // After the uninstall request the method waits 2 seconds and checks again, so
                // success is judged by whether the service is still registered, not by the call
                // returning.
                Thread.Sleep(TimeSpan.FromSeconds(2));

                if (!SyriraServiceInstaller.ServiceIsInstalled(serviceName))
                {
                    L("Service '{0}' UNINSTALLED SUCCESSFULLY".SafeFormat(serviceName));
                    Thread.Sleep(500);
                }
                else
                {
                    L("FAILED to UNINSTALL '{0}'".SafeFormat(serviceName));
                }
            }
            catch (System.Exception getUnstallException)
            {
                L("Uninstalling Service '{0}' Threw an Exception. Details: {1}".SafeFormat(serviceName, getUnstallException));
            }
        }

        /// <summary>
        /// Stops the Given Service by 'serviceName' name and sleep to let it warm-up (timeToLetTheServiceWarmupInSeconds).
        /// Wait a maximum of 'maxWaitingTimeForServiceToStopInSeconds', and catch unhandled exceptions if necessary.
        /// Notice: The method doesn't fail, or raises exception in this case.
        /// </summary>
        /// <param name="serviceName"></param>
        /// <param name="timeToLetTheServiceWarmupInSeconds"></param>
        /// <param name="maxWaitingTimeForServiceToStopInSeconds"></param>
        public void StopService(string serviceName, int timeToLetTheServiceWarmupInSeconds = 1, int maxWaitingTimeForServiceToStopInSeconds = 60)
        {
            try
            {
                if (!SyriraServiceInstaller.ServiceIsInstalled(serviceName)) return;
                L("Attaching ServiceController to Service '{0}'".SafeFormat(serviceName));
                using (var sc = new ServiceController(serviceName))
                {
                    // Only a Running service is stopped; one in any other state, including a
                    // pending start or stop, is left as it is and no pause follows.
                    if (sc.Status == ServiceControllerStatus.Running)
                    {
                        L("Requesting '{0}' to STOP".SafeFormat(serviceName));
                        sc.Stop();
                        L("Waiting for '{0}' until it will have a STOPPED status (max waiting time is {1} seconds)".SafeFormat(serviceName, maxWaitingTimeForServiceToStopInSeconds));
                        // WaitForStatus throws a System.ServiceProcess.TimeoutException if Stopped
                        // is not reached within the limit; that exception lands in the catch below
                        // and is logged, and the pause after it is skipped.
                        sc.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(maxWaitingTimeForServiceToStopInSeconds));
                        if (sc.Status == ServiceControllerStatus.Stopped)
                        {
                            L("Service '{0}' STOPPED SUCCESSFULLY".SafeFormat(serviceName));
                        }
                        else
                        {
                            L("Service '{0}' FAILED TO STOP... Status={1}".SafeFormat(serviceName, sc.Status));
                        }
                        // The pause runs after the stop whether or not it succeeded, using the
                        // caller's warm-up value, 1 second by default.
                        Thread.Sleep(TimeSpan.FromSeconds(timeToLetTheServiceWarmupInSeconds));
                    }
                }
            }
            catch (System.Exception getUnstallException)
            {
                L("Stopping Service '{0}' Threw an Exception. Details: {1}".SafeFormat(serviceName, getUnstallException));
            }
        }
    }
}
