/*
 * Window helpers that raise a window above others, gray its border while it is inactive, and close
 * it on Escape or Enter.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Syrira.Applications.ControlCenter3.UI.UI.Dialogs
{
	public static class WindowExtensions
	{
		public static void BringToFront(this Window window)
		{
			// Using BeginInvoke to make sure window is done loading
			window.Dispatcher.BeginInvoke((Action)(() =>
			{
				if (!window.IsVisible) { window.Show(); }
				if (window.WindowState == WindowState.Minimized) { window.WindowState = WindowState.Normal; }
				window.Activate();
				// Setting Topmost and clearing it straight away lifts the window above others
				// without leaving it pinned on top.
				window.Topmost = true;
				window.Topmost = false;
				window.Focus();
			}));
		}

		public static void UpdateWindowBordersBasedOnActivation(this Window window)
		{
			// The brush captured at call time is restored on every activation, so any later change
			// to BorderBrush is undone by the next Activated event.
			Brush originalBrush = window.BorderBrush;
			window.Deactivated += (o, eventArgs) =>
			{
				window.BorderBrush = new SolidColorBrush(Color.FromArgb((128), 99, 99, 99));
			};
			window.Activated += (o, eventArgs) =>
			{
				window.BorderBrush = originalBrush;
			};
		}
		public static void CloseWindowBasedOnPressingTriggerKeys(this Window window, Boolean escape = true, Boolean enter = true)
		{
			window.PreviewKeyDown += (o, eventArgs) =>
			{
				if (escape && eventArgs.Key == System.Windows.Input.Key.Escape)
				{
					window.Close();
				}
				else if (enter && eventArgs.Key == System.Windows.Input.Key.Return)
				{
					window.Close();
				}
			};
		}
	}
}
