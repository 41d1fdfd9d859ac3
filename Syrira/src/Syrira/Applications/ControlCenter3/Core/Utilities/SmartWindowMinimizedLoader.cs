/*
 * Starts a window hidden: it is kept nearly transparent while loading, hidden once loaded, and its
 * opacity is restored 1.5 seconds later from a pool thread so that a later Show displays it
 * normally.
 */
using System.Threading;
using System.Windows;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;

namespace Syrira.Applications.ControlCenter3.Core.Utilities
{
    public static class SmartWindowMinimizedLoader
    {
        public static void LoadWindowAsMinimizedToTray(this Window w)
        {
            w.Opacity = 0.01;

            w.Loaded += (a, b) =>
                {
                    w.Opacity = 0.01;

                    ThreadPool.QueueUserWorkItem((c) =>
                        {
                            w.CrossThreadExecute(() => w.Hide());

                            Thread.Sleep(1500);

                            w.CrossThreadExecute(() => w.Opacity = 1);
                        });
                };
        }
    }
}
