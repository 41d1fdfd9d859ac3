/*
 * Samples the foreground application's caret, mouse cursor, window bounds and input languages by
 * calling user32 through P/Invoke on every method call, with nothing cached between calls. Results
 * are copied from interop structures into reused instance fields before being returned, so each
 * call overwrites those fields; Point and Rectangle are structs, so callers get copies. Both
 * GetGUIThreadInfo calls pass thread id 0, which asks for the foreground thread, and both depend
 * on cbSize set in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using Syrira.Adapter.Sampling.Interfaces;

namespace Syrira.Adapter.Sampling.Samplers.NativeWinApi
{
    public class NativeApi_UserMode_ApplicationUserInterfaceSampler : IVisual_ApplicationNativeAttributes_Sampler, IVisual_CaretPosition_Sampler
    {
        private Point mCaretPositionHolder = new Point();
        private System.Drawing.Rectangle mWindowCoordinatesHolder = new System.Drawing.Rectangle();
        private Point mCursorPositionHolder = new Point();
        public NativeApi_UserMode_ApplicationUserInterfaceSampler()
        {
            // GetGUIThreadInfo requires cbSize to hold the structure's byte size; it is set once
            // here on the field that both caret methods then pass to the call.
            win32api_GuiThreadInfo = new GUITHREADINFO() { cbSize = (uint)Marshal.SizeOf(win32api_GuiThreadInfo) };
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public Int32 X;
            public Int32 Y;
            public static implicit operator System.Drawing.Point(POINT point)
            {
                return new System.Drawing.Point(point.X, point.Y);
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct GUITHREADINFO
        {
            public uint cbSize;
            public uint flags;
            public IntPtr hwndActive;
            public IntPtr hwndFocus;
            public IntPtr hwndCapture;
            public IntPtr hwndMenuOwner;
            public IntPtr hwndMoveSize;
            public IntPtr hwndCaret;
            public RECT rcCaret;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            /// <summary>
            /// Declared unsigned, so a negative screen coordinate such as -8 arrives as 4294967288;
            /// the cast back to int restores -8.
            /// </summary>
            public uint Left;
            public uint Top;
            public uint Right;
            public uint Bottom;
        }
        [DllImport("user32.dll")]
        static extern bool GetGUIThreadInfo(uint tId, out GUITHREADINFO threadInfo);
        RECT win32api_WindowSizeRect = new RECT();
        Point win32api_CaretPosition = new Point();
        POINT win32api_CursorPosition = new POINT();
        GUITHREADINFO win32api_GuiThreadInfo;
        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();
        [DllImport("user32.dll")]
        static extern bool ClientToScreen(IntPtr hWnd, out Point position);

        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        private static extern int GetWindowThreadProcessId(IntPtr handleWindow, out int lpdwProcessID);

        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        static extern IntPtr GetKeyboardLayout(int WindowsThreadProcessID);

        #region get Mouse point
        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(out POINT lpPoint);
        #endregion
        [DllImport("user32.dll")]
        static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

        #region IVisual_CaretHeight_Sampler Members

        /// <summary>
        /// Returns the caret rectangle's Bottom minus Top for the foreground thread; for Top 120
        /// and Bottom 138 the result is 18.
        /// </summary>
        public int Visual_CaretHeight()
        {
            GetGUIThreadInfo(0, out win32api_GuiThreadInfo);
            uint top = win32api_GuiThreadInfo.rcCaret.Top;
            uint bottom = win32api_GuiThreadInfo.rcCaret.Bottom;
            return (int)(bottom - top);
        }

        #endregion

        #region IVisual_CaretPosition_Sampler Members

        public Point Visual_CaretPosition()
        {
            GetGUIThreadInfo(0, out win32api_GuiThreadInfo);
            // Loads the caret's client-area corner into the same field that ClientToScreen
            // receives, so the point is converted in place relative to hwndCaret: client (10, 20)
            // in a window whose client origin is at screen (300, 200) becomes (310, 220).
            win32api_CaretPosition.X = (int)win32api_GuiThreadInfo.rcCaret.Left;
            win32api_CaretPosition.Y = (int)win32api_GuiThreadInfo.rcCaret.Top;

            ClientToScreen(win32api_GuiThreadInfo.hwndCaret, out win32api_CaretPosition);

            mCaretPositionHolder.X = win32api_CaretPosition.X;
            mCaretPositionHolder.Y = win32api_CaretPosition.Y;
            return mCaretPositionHolder;
        }

        #endregion

        #region IVisual_CursorPosition_ByReference_Sampler Members

        public Point Visual_CursorPosition_ByReference()
        {
            GetCursorPos(out win32api_CursorPosition);
            mCursorPositionHolder.X = win32api_CursorPosition.X;
            mCursorPositionHolder.Y = win32api_CursorPosition.Y;
            return mCursorPositionHolder;
        }

        #endregion

        #region IVisual_WindowSizeAndPosition_ByReference_Sampler Members

        /// <summary>
        /// Returns the foreground window's screen bounds as origin plus size. Unsigned differences
        /// cast to int still give the right size across negative coordinates: Left stored as
        /// 4294967288 (-8) and Right 1928 give a difference that wraps to 1936.
        /// </summary>
        public System.Drawing.Rectangle Visual_WindowSizeAndPosition_ByReference()
        {
            GetWindowRect(GetForegroundWindow(), out win32api_WindowSizeRect);
            mWindowCoordinatesHolder.Y = (int)win32api_WindowSizeRect.Top;
            mWindowCoordinatesHolder.X = (int)win32api_WindowSizeRect.Left;
            mWindowCoordinatesHolder.Height = Math.Abs((int)(win32api_WindowSizeRect.Bottom - win32api_WindowSizeRect.Top));
            mWindowCoordinatesHolder.Width = Math.Abs((int)(win32api_WindowSizeRect.Right - win32api_WindowSizeRect.Left));
            // Height is non-negative after Math.Abs, so Top can exceed Bottom (Y + Height) only
            // when that sum overflows int; Y is then reset to 0, and X is handled the same way
            // below.
            if (mWindowCoordinatesHolder.Top > mWindowCoordinatesHolder.Bottom)
            {
                mWindowCoordinatesHolder.Y = 0;
            }
            if (mWindowCoordinatesHolder.Left > mWindowCoordinatesHolder.Right)
            {
                mWindowCoordinatesHolder.X = 0;
            }
            return mWindowCoordinatesHolder;
        }

        #endregion


        #region IVisual_CurrentInputLanguage_Sampler Members

        public System.Globalization.CultureInfo Visual_CurrentInputLanguage()
        {
            return GetSelectedInputLanguage();
        }

        /// <summary>
        /// GetWindowThreadProcessId returns the foreground window's thread id, and the process id
        /// goes to the out variable. The layout handle for that thread holds a language identifier
        /// in its low 16 bits, which the (short) cast keeps: 0x04090409 yields 0x0409, read by
        /// CultureInfo as LCID 1033.
        /// </summary>
        public static System.Globalization.CultureInfo GetSelectedInputLanguage()
        {
            int windowThreadProcessId;
            int windowID = GetWindowThreadProcessId(GetForegroundWindow(), out windowThreadProcessId);
            IntPtr KeyboardLayout = GetKeyboardLayout(windowID);

            return new System.Globalization.CultureInfo((short)KeyboardLayout.ToInt64());
        }

        #endregion


        #region IVisual_InstalledInputLanguages_Sampler Members

        /// <summary>
        /// InstalledInputLanguages is a non-generic collection, so each item arrives as object and
        /// is cast back to InputLanguage before its Culture is taken; a new list is built on every
        /// call.
        /// </summary>
        public List<System.Globalization.CultureInfo> Visual_InstalledInputLanguages()
        {
            List<System.Globalization.CultureInfo> inputLanguagesList = new List<System.Globalization.CultureInfo>();
            foreach (var language in System.Windows.Forms.InputLanguage.InstalledInputLanguages)
            {
                inputLanguagesList.Add((language as System.Windows.Forms.InputLanguage).Culture);
            }
            return inputLanguagesList;
        }

        #endregion
    }
}
