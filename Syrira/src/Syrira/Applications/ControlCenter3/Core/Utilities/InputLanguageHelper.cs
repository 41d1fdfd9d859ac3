/*
 * Reports the keyboard input language of the window now in the foreground, by asking Win32 for
 * that window's thread and then for the keyboard layout active on that thread.
 */
using System.Globalization;
using System.Runtime.InteropServices;

namespace Syrira.Applications.ControlCenter3.Core.Utilities
{
    public static class InputLanguageHelper
    {
        [DllImport("user32.dll")]
        private static extern System.IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        private static extern int GetWindowThreadProcessId(System.IntPtr hWnd, out int lpdwProcessId);

        [DllImport("user32.dll")]
        private static extern System.IntPtr GetKeyboardLayout(int idThread);

        public static CultureInfo GetSelectedInputLanguage()
        {
            try
            {
                int remoteThreadId;

                var foregroundWindow = GetForegroundWindow();

                var sortedLayoutsId =
                    GetKeyboardLayout(GetWindowThreadProcessId(foregroundWindow, out remoteThreadId));

                // The low word of the layout handle is the language identifier: a handle of
                // 0x04090409 keeps 0x0409, giving culture 1033; any failure along the way yields
                // null, which callers must handle.
                return new CultureInfo(((short) sortedLayoutsId.ToInt64()));
            }
            catch
            {
                return null;
            }
        }
    }
}
