/*
 * Runs a delegate and contains its exceptions: thread aborts are skipped without logging, and any
 * other exception is written to the ControlCenterLogger error log instead of propagating to the
 * caller.
 */
using System;
using System.Threading;
using Syrira.Applications.ControlCenter3.Core.Managers.Logging;
using Syrira.Infra.CommonExtensions;

namespace Syrira.Applications.ControlCenter3.Core.Utilities
{
    public static class SafeCodeRunner
    {
        public static void Run(Action action)
        {
            try
            {
                action();
            }
                // ReSharper disable once EmptyGeneralCatchClause
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                ControlCenterLogger.Instance.Error("SafeCodeRunner: {0}".SafeFormat(ex));
            }
        }

        // ReSharper disable once UnusedMember.Global
        public static T Run<T>(Func<T> action)
        {
            try
            {
                return action();
            }
                // ReSharper disable once EmptyGeneralCatchClause
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                ControlCenterLogger.Instance.Error("SafeCodeRunner: {0}".SafeFormat(ex));
            }

            // Reached after any caught exception, so a failure looks the same as a delegate that
            // really returned the default value, such as 0 or null.
            return default(T);
        }
    }
}
