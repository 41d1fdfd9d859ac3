/*
 * Aborts a thread after a 5-millisecond pause, skipping null threads.
 */
using System.Threading;

internal static class ThreadExtensions
{
    internal static void AbortThread(this Thread thread)
    {
        Thread.Sleep(5);
        if (thread != null)
        {
            thread.Abort();
        }
    }
}
