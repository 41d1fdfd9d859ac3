/*
 * Extension methods for a WPF Window that bring it to the front, dim its border while it is
 * inactive, and close it on Escape or Enter. The last two only attach event handlers, so each call
 * adds another handler and none are ever removed.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Syrira.Applications.TelneRen2.Artifacts
{
    public static class WindowExtensions
    {
        public static void BringToFront(this Window window)
        {
            // Queued on the window's dispatcher, so the work runs later on the UI thread and this
            // method may be called from another thread.
            window.Dispatcher.BeginInvoke(
                new Action(() => {
                    if (!window.IsVisible)
                    {
                        window.Show();
                    }
                    if (window.WindowState == WindowState.Minimized)
                    {
                        window.WindowState = WindowState.Normal;
                    }
                    window.Activate();
                    // Turning Topmost on and then off lifts the window above others without
                    // leaving it pinned on top.
                    window.Topmost = true; 
                    window.Topmost = false; 
                    window.Focus();
                }));
        }

        public static void UpdateWindowBordersBasedOnActivation(this Window window)
        {
            // Read once here, so on reactivation the border goes back to the brush set when this
            // method was called, not to any brush set later.
            var originalBrush = window.BorderBrush;
            
            window.Deactivated += (o, eventArgs) =>
                                  {
                                      window.BorderBrush = new SolidColorBrush(Color.FromArgb(128, 99, 99, 99));
                                  };

            window.Activated += (o, eventArgs) =>
                                {
                                    window.BorderBrush = originalBrush;
                                };
        }

        public static void CloseWindowBasedOnPressingTriggerKeys(this Window window, bool escape = true, bool enter = true)
        {
            window.PreviewKeyDown += (o, eventArgs) =>
                                     {
                                         if (escape && eventArgs.Key == Key.Escape)
                                         {
                                             window.Close();
                                             return;
                                         }
                                         if (enter && eventArgs.Key == Key.Return)
                                         {
                                             window.Close();
                                         }
                                     };
        }
    }
}
