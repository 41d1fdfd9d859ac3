namespace Syrira.Applications.ControlCenter3.Core.Extensions;

using System.Windows;
using System.Windows.Media;

/// <summary>
/// Common window behaviors.
/// </summary>
public static class WindowExtensions
{
    /// <summary>
    /// Brings the window to the front.
    /// Explanation: When window already existed, it had Topmost = false.
    /// </summary>
    /// <param name="window">The window.</param>
    public static void BringToFront(this Window window)
    {
        // Queued on the window's dispatcher so any thread may call this; the work runs after this
        // method returns.
        window.Dispatcher.BeginInvoke(() =>
        {
            if (!window.IsVisible)
            {
                window.Show();
            }

            if (window.WindowState == WindowState.Minimized)
            {
                window.WindowState = WindowState.Normal;
            }

            window.Activate();
            // Setting Topmost and clearing it at once lifts the window above other applications
            // without leaving it pinned on top.
            window.Topmost = true;
            window.Topmost = false;
            window.Focus();
        });
    }

    /// <summary>
    /// Updates the window borders based on its activation state.
    /// </summary>
    /// <param name="window">The window.</param>
    public static void UpdateWindowBordersBasedOnActivation(this Window window)
    {
        // Captured once; Activated restores this brush, not one set later.
        var defaultBrush = window.BorderBrush;

        window.Deactivated += delegate
        {
            window.BorderBrush = new SolidColorBrush(Color.FromArgb(128, 99, 99, 99));
        };

        window.Activated += delegate
        {
            window.BorderBrush = defaultBrush;
        };
    }

    /// <summary>
    /// Closes the window when Escape and/or Enter is pressed, depending on parameters.
    /// </summary>
    /// <param name="window">The window.</param>
    /// <param name="escape">If true, closes on escape key.</param>
    /// <param name="enter">If true, closes on return (enter) key.</param>
    public static void CloseWindowBasedOnPressingTriggerKeys(this Window window, bool escape = true, bool enter = true)
    {
        // PreviewKeyDown tunnels, so the key closes the window before a focused child, such as a
        // text box, sees it.
        window.PreviewKeyDown += delegate(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (escape && e.Key == System.Windows.Input.Key.Escape)
            {
                window.Close();
            }
            else if (enter && e.Key == System.Windows.Input.Key.Return)
            {
                window.Close();
            }
        };
    }

    /// <summary>
    /// Converts a screen position in device pixels into the window's WPF units (1/96 inch); a
    /// window without a presentation source yet is taken as unscaled.
    /// </summary>
    public static Point TransformPixelPositionToWpfPosition(this Window window, Point pixelPosition)
    {
        var source = PresentationSource.FromVisual(window);
        if (source == null || source.CompositionTarget == null)
        {
            return pixelPosition;
        }

        return source.CompositionTarget.TransformFromDevice.Transform(pixelPosition);
    }

    /// <summary>
    /// Converts a horizontal screen position in device pixels into the window's WPF units.
    /// </summary>
    public static double TransformXPosition(this Window window, int pixelX)
    {
        return window.TransformPixelPositionToWpfPosition(new Point(pixelX, 0)).X;
    }
}
