/*
 * Holds an integer X/Y pair and offers a zero check, a per-axis closeness test and a readable
 * string.
 */
using System;
using Syrira.Infra.CommonExtensions;

namespace Syrira.Applications.CaretG2.UI.IntelligetCaret2
{
    public class WinformPoint
    {
        public WinformPoint()
        {
        }

        public WinformPoint(int a, int b)
        {
            Winform_X = a;
            Winform_Y = b;
        }

        public int Winform_X { get; set; }
        public int Winform_Y { get; set; }

        /// <summary>
        /// (0,0) counts as empty, so a real point at the origin looks the same as an unset one.
        /// </summary>
        public bool IsEmpty()
        {
            return Winform_X == 0 && Winform_Y == 0;
        }

        /// <summary>
        /// Each axis is compared on its own: with threshold 3, (10,10) matches (13,7) but not
        /// (14,10); c must not be null.
        /// </summary>
        public bool IsMatching(WinformPoint c, int threshold)
        {
            int diffX = Math.Abs(Winform_X - c.Winform_X);
            int diffY = Math.Abs(Winform_Y - c.Winform_Y);

            if (diffX > threshold || diffY > threshold)
            {
                return false;
            }

            return true;
        }

        public override string ToString()
        {
            return "X: {0}, Y: {1}".SafeFormat(Winform_X, Winform_Y);
        }
    }
}
