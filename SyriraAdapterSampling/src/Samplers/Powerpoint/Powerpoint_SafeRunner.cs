/*
 * Runs an action and rethrows any exception unchanged by default; with rethrow set to false, the
 * exception is swallowed and the call returns normally.
 */
using System;

namespace Syrira.Adapter.Sampling.Samplers.Powerpoint
{
    internal static class Powerpoint_SafeRunner
    {
        public static void Run(Action action, bool catchException = true, bool rethrow = true)
        {
            try
            {
                action();
            }
            catch (Exception)
            {
                if (rethrow)
                {
                    throw;
                }
            }
        }
    }
}
