/*
 * Works out a font-size multiplier from per-monitor Windows DPI scaling. SmartDpiExtensions calls
 * MonitorFromPoint and GetDpiForMonitor to get each screen's scaling percentage and pixel area,
 * together with the scaling at the caret position, into a ScreenScalingFactorInfo. The calculator
 * divides the caret screen's percentage by a baseline taken from the largest screens and adds an
 * extra multiplier for adapter ids 1 to 3. A single monitor, or a Windows version the support
 * check rejects, gives a factor of 1. The per-screen percentages can also be read as a
 * comma-separated string.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Linq;
using Syrira.Applications.CaretG2.UI.IntelligetCaret2;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using System.Windows.Forms;
using Syrira.Infra.CommonExtensions;
using Syrira.Applications.ControlCenter3.Core.Managers.PostInstallation;



namespace Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.Evaluators.List.NativeApi
{
    //https://docs.microsoft.com/en-us/windows/win32/hidpi/high-dpi-desktop-application-development-on-windows
    public class Native_DpiFontScalingFactor_Calculator
    {
        /// <summary>
        /// Single shared instance; the constructor is private.
        /// </summary>
        public static volatile Native_DpiFontScalingFactor_Calculator Instance = new Native_DpiFontScalingFactor_Calculator();

        /// <summary>
        /// Applied only when the adapter id passes IsOfficeAdapter.
        /// </summary>
        double ExtraPerOfficeDpiFactor = 1.3333333333333333;


        private Native_DpiFontScalingFactor_Calculator()
        {
        }

        /// <summary>
        /// The out value is the plain DPI factor and the return value adds the adapter multiplier;
        /// for example, a factor of 1.5 returns about 2.0 for adapter 2 and 1.5 for adapter 5.
        /// </summary>
        public double GetFontSizeDpiFactor(byte adapterName, out double dpiFactor)
        {

            dpiFactor = Internal_GetFontSizeDpiFactor(adapterName);



            if (adapterName.IsOfficeAdapter())
            {
                return dpiFactor * ExtraPerOfficeDpiFactor;
            }
            else
            {
                return dpiFactor;
            }

        }

        public double Internal_GetFontSizeDpiFactor(byte adapterName)
        {
            var screenData = SmartDpiExtensions.EvaluateScalingFactorInfo();

            if (screenData.ShouldConsiderScalingFactor == false)
            {
                return 1;
            }
            else
            {
                double baseLine = Internal_EvaluateBaselineDivider(screenData);

                // For example, a caret screen at 150 with a baseline of 100 gives 1.5; the
                // baseline is held as a double, so the division is not an integer division.
                double factor = screenData.ActiveScreen.ScalingFactor / baseLine;

                return factor;



            }

        }



        /// <summary>
        /// Only the screens with the largest pixel area are considered, sorted by scaling. The walk
        /// moves up while each step is under 50 and stops before the first larger jump; for
        /// example, 100, 125 and 200 yield 125, since 125 minus 100 is 25 but 200 minus 125 is 75.
        /// </summary>
        public int Internal_EvaluateBaselineDivider(ScreenScalingFactorInfo screenData)
        {
            var allresolutions = screenData.AllScreens;

            var maxResolution = allresolutions.Max(x => x.Resolution);

            var filteredList = allresolutions.Where(x => x.Resolution == maxResolution).OrderBy(x => x.ScalingFactor).SafeToList();








            // A single largest screen simply supplies its own scaling as the baseline.
            if (filteredList.SafeCount() == 1)
            {
                return filteredList[0].ScalingFactor;
            }
            else
            {
                //Analyze gaps in different sizes

                int lastScalingFactor = filteredList[0].ScalingFactor;

                for (int i = 1; i < filteredList.Count; i += 1)
                {
                    int newScalingFactor = filteredList[i].ScalingFactor;

                    int gap = newScalingFactor - lastScalingFactor;

                    if (gap < 50)
                    {

                        lastScalingFactor = newScalingFactor;
                    }
                    else
                    {
                        return lastScalingFactor;
                    }
                }



                return lastScalingFactor;
            }




        }

        public string GetCommaDelimitedPerMonitorDpiScaling()
        {
            // SafeCodeRunner wraps the query; an empty string means scaling is not considered or
            // no screens were listed, otherwise the output looks like "100,150" in
            // Screen.AllScreens order.
            return SafeCodeRunner.Run(() =>
            {
                var sfInfo = SmartDpiExtensions.EvaluateScalingFactorInfo();
                if (sfInfo == null)
                {
                    return String.Empty;
                }
                if (sfInfo.ShouldConsiderScalingFactor == false)
                {
                    return String.Empty;
                }
                if (sfInfo.AllScreens.IsNullOrEmpty())
                {
                    return String.Empty;
                }
                return sfInfo.AllScreens.SafeConvertAll(x => x.ScalingFactor.ToString()).JoinByString($",");
            });
        }

    }

    public static class SmartDpiExtensions
    {
        #region Native DPI methods




        [DllImport("User32.dll")]
        static extern IntPtr MonitorFromPoint([In]System.Drawing.Point pt, [In]uint dwFlags);


        [DllImport("Shcore.dll")]
        static extern IntPtr GetDpiForMonitor([In]IntPtr hmonitor, [In]DpiType dpiType, out uint dpiX, out uint dpiY);

        public enum DpiType
        {
            Effective = 0,
            Angular = 1,
            Raw = 2,
        }

        #endregion
        /// <summary>
        /// Adapter ids 1, 2 and 3 count as Office adapters.
        /// </summary>
        public static bool IsOfficeAdapter(this byte adapterID) => adapterID >= 1 && adapterID <= 3;

        public static ScreenScalingFactorInfo EvaluateScalingFactorInfo()
        {

            // With one monitor no DPI query is made at all, so that screen's own scaling never
            // changes the factor.
            if (Screen.AllScreens.Length == 1)
            {
                return ScreenScalingFactorInfo.DontConsiderScaling;
            }

            if (DpiSupportUtility.IsWindowsVersionSupportsDpiScaling() == false)
            {
                return ScreenScalingFactorInfo.DontConsiderScaling;
            }
            else
            {



                var caretPos = Native_CaretPosition_Finder.Instance.ReadOnly_GetCaretPosition();




                // The active screen's area comes from the screen containing the caret, while its
                // scaling comes from the monitor nearest that point.
                var screen = Screen.FromPoint(new System.Drawing.Point(caretPos.Winform_X, caretPos.Winform_Y));

                var screenResult = new ScreenScalingFactorInfo()
                {
                    ShouldConsiderScalingFactor = true,

                    ActiveScreen = new ScreenExtendedInfo()
                    {
                        ScalingFactor = caretPos.ScalingFactorPercentageFromPoint(),
                        Resolution = screen.Bounds.Width * screen.Bounds.Height

                    }

                };

                foreach (Screen item in Screen.AllScreens)
                {
                    var pnt = new System.Drawing.Point(item.Bounds.Left, item.Bounds.Top);
                    // Each screen is looked up by its top-left corner, using the same
                    // nearest-monitor flag as at the caret.
                    var mon = MonitorFromPoint(pnt, 2 /*MONITOR_DEFAULTTONEAREST*/);

                    GetDpiForMonitor(mon, DpiType.Effective, out uint dpiX, out uint dpiY);

                    // 96 DPI is the Windows 100% baseline, so an effective 144 DPI gives 150.
                    int scalingFactor = (int)Math.Round(((double)dpiX / 96) * 100);
                    int resolution = item.Bounds.Width * item.Bounds.Height;
                    screenResult.AllScreens.Add(new ScreenExtendedInfo()
                    {
                        Resolution = resolution,
                        ScalingFactor = scalingFactor
                    });

                }

                return screenResult;
            }

        }

        public static int ScalingFactorPercentageFromPoint(this WinformPoint p) => ScalingFactorPercentageFromPoint(p.Winform_X, p.Winform_Y);
        public static int ScalingFactorPercentageFromPoint(int x, int y)
        {

            var pnt = new System.Drawing.Point(x, y);
            var mon = MonitorFromPoint(pnt, 2 /*MONITOR_DEFAULTTONEAREST*/);



            GetDpiForMonitor(mon, DpiType.Effective, out uint dpiX, out uint dpiY);

            return (int)Math.Round(((double)dpiX / 96) * 100);




        }
    }



    public class ScreenScalingFactorInfo
    {
        /// <summary>
        /// Shared instance with ActiveScreen left null and an empty AllScreens list; callers are
        /// expected to check ShouldConsiderScalingFactor before using the screen data.
        /// </summary>
        public static ScreenScalingFactorInfo DontConsiderScaling = new ScreenScalingFactorInfo()
        {
            ShouldConsiderScalingFactor = false
        };

        public bool ShouldConsiderScalingFactor { get; set; }

        public ScreenExtendedInfo ActiveScreen { get; set; }

        /// <summary>
        /// Starts as an empty list so that screens can be added without creating it first.
        /// </summary>
        public List<ScreenExtendedInfo> AllScreens { get; set; } = new List<ScreenExtendedInfo>();
    }

    public class ScreenExtendedInfo
    {
        public int ScalingFactor { get; set; }

        public int Resolution { get; set; }
    }

}
