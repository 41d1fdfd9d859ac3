/*
 * Reports whether a WPF key moves the caret or view: the four arrow keys and the two paging keys.
 */
using System.Windows.Input;

internal static class KeyExtensions
{
    internal static bool IsNavigationKey(this Key key)
    {
        switch (key)
        {
            case Key.Left:
            case Key.Right:
            case Key.Up:
            case Key.Down:
                return true;
            default:
                // Prior and Next are the PageUp and PageDown keys, so paging also counts.
                if (key == Key.Prior || key == Key.Next)
                {
                    return true;
                }
                return false;
        }
    }
}
