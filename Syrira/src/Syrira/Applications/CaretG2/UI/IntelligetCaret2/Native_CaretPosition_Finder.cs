/*
 * Reads the text caret's screen position through user32 calls and returns it as a WinformPoint.
 * One shared instance keeps the GUITHREADINFO, the Point and two WinformPoint objects, and each
 * call fills them in place instead of allocating new ones. GetGUIThreadInfo supplies the caret
 * rectangle and the window that owns the caret, and ClientToScreen maps a point from that window's
 * client area to screen coordinates. The result is then copied into the output object, which is
 * returned.
 */
using System.Runtime.InteropServices;
using System.Drawing;

namespace Syrira.Applications.CaretG2.UI.IntelligetCaret2
{
    public class Native_CaretPosition_Finder
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int X;
            public int Y;

            public static implicit operator Point(POINT point)
            {
                return new Point(point.X, point.Y);
            }
        }

        // Structure and API declarations:
        [StructLayout(LayoutKind.Sequential)]
        public struct GUITHREADINFO
        {
            /// <summary>
            /// cbSize must hold the struct's marshalled size, which InitializeContainers computes
            /// once.
            /// </summary>
            public uint cbSize;
            public uint flags;
            public System.IntPtr hwndActive;
            public System.IntPtr hwndFocus;
            public System.IntPtr hwndCapture;
            public System.IntPtr hwndMenuOwner;
            public System.IntPtr hwndMoveSize;
            public System.IntPtr hwndCaret;
            public RECT rcCaret;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public uint Left; // x position of upper-left corner
            public uint Top; // y position of upper-left corner
            public uint Right; // x position of lower-right corner
            public uint Bottom; // y position of lower-right corner
        }

        [DllImport("user32.dll")]
        static extern bool GetGUIThreadInfo(uint tId, out GUITHREADINFO threadInfo);

        [DllImport("user32.dll")]
        static extern bool ClientToScreen(System.IntPtr hWnd, out Point lpPoint);

        /// <summary>
        /// Created eagerly through the private constructor, so every caller shares this instance
        /// and its buffers, and calls from several threads write the same fields.
        /// </summary>
        public static volatile Native_CaretPosition_Finder Instance = new Native_CaretPosition_Finder();
        private WinformPoint mTempPoint = new WinformPoint(0, 0);
        private readonly WinformPoint mOutputWinformPoint = new WinformPoint();
        private Point mPoint;
        private GUITHREADINFO mInfo;

        private Native_CaretPosition_Finder()
        {
            InitializeContainers();
        }

        private void InitializeContainers()
        {
            mPoint = new Point();
            mInfo = new GUITHREADINFO();
            // GetGUIThreadInfo expects this field to hold the structure's size, so it is computed
            // from the struct itself rather than hard-coded.
            mInfo.cbSize = (uint)Marshal.SizeOf(mInfo);
        }

        public WinformPoint ReadOnly_GetCaretPosition()
        {
            // Thread id 0 selects the GUI state of the foreground thread; the boolean result is
            // not checked.
            GetGUIThreadInfo(0, out mInfo);
            // RECT stores unsigned fields, so they are cast to int for Point.
            mPoint.X = (int)mInfo.rcCaret.Left;
            mPoint.Y = (int)mInfo.rcCaret.Top;
            ClientToScreen(mInfo.hwndCaret, out mPoint);

            mTempPoint.Winform_X = mPoint.X;
            mTempPoint.Winform_Y = mPoint.Y;

            mOutputWinformPoint.Winform_X = mTempPoint.Winform_X;
            mOutputWinformPoint.Winform_Y = mTempPoint.Winform_Y;

            // The same mOutputWinformPoint object comes back from every call, so a caller that
            // keeps it sees its values replaced by the next call.
            return mOutputWinformPoint;
        }
    }
}
