/*
 * Answers two questions about running processes by scanning the whole process list and matching
 * process names. One is whether either central-service process is running; the other is whether
 * more than one control-center process is running. The constructor is private, so all access goes
 * through the single Instance.
 */
using Syrira.Infra.CommonUtilities;
using System.Diagnostics;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Processes
{
    public class ProcessesUtility
    {
        private ProcessesUtility()
        {
        }

        public static volatile ProcessesUtility Instance = new ProcessesUtility();

        public bool IsCentralServiceRunning()
        {
            try
            {
                int foundProcesses = 0;
                foreach (var process in Process.GetProcesses())
                {
                    try
                    {
                        // Each process has its own try block. Reading the name of a process that
                        // exits mid-scan can throw, and that one process is skipped instead of
                        // ending the scan.
                        if (process.ProcessName == SyriraConsts.ProcessName(SyriraProcessName.CentralService)||
                            process.ProcessName == SyriraConsts.ProcessName(SyriraProcessName.AntiviralCentralService))
                        {
                            foundProcesses++;
                        }
                    }
                    catch
                    {
                    }
                }
                return foundProcesses >= 1;
            }
            catch
            {
                // If the scan itself fails, the service is reported as running, so a failed scan
                // never reports it as absent.
                return true;
            }
        }

        public bool IsAnotherControlCenterAlreadyRunning()
        {
            // When this process carries the control-center name it is counted too, so a count of 2
            // or more means at least one other instance.
            return AmountOfControlCenterProcessesRunning() >=2;
        }

        int AmountOfControlCenterProcessesRunning()
        {
            try
            {
                int foundProcesses = 0;
                foreach (var process in Process.GetProcesses())
                {
                    try
                    {
                        if (process.ProcessName == SyriraConsts.ProcessName(SyriraProcessName.ControlCenter))
                        {
                            foundProcesses++;
                        }
                    }
                    catch
                    {
                    }
                }
                return foundProcesses;
            }
            catch
            {
                // A failed scan yields 0, which makes IsAnotherControlCenterAlreadyRunning report
                // false.
                return 0;
            }
        }
    }
}
