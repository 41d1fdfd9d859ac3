/*
 * Describes how a suggestion is drawn and inserted: rendering mode and theme, font, the text to
 * show and to inject, flow direction, and window size and position. Only members marked DataMember
 * travel through DataContractSerializer. The back color, DPI factor, font fields, window geometry
 * and Winform caret point are left out, so a deserialized instance holds their defaults.
 * CreateDefault gives a starting instance, and the four helper methods turn the stored flags into
 * WPF style values.
 */
using System.Runtime.Serialization;
using Syrira.Applications.CaretG2.UI.IntelligetCaret2;

namespace Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.Out
{
    [DataContractAttribute]
    public class Out_SuggestionPresentorRequest
    {
        [DataMemberAttribute]
        public RenderingMode Visual_RenderingMode { get; set;}
        [DataMemberAttribute]
        public bool Visual_IsInDarkMode { get; set;}
        /// <summary>
        /// Unmarked, like the other members without DataMember down to
        /// Window_CaretPosition_Winform, so it is skipped by DataContractSerializer.
        /// </summary>
        public System.Windows.Media.Color Visual_DocumentBackColor { get; set;}
        public double Visual_ScalingDpiFactor { get; set;}
        public string Font_FontName { get; set;}
        public double Font_FontSize_Wpf { get; set;}
        public bool Font_IsFontItalicized { get; set;}
        [DataMemberAttribute]
        public string Content_TextToPresent { get; set;}
        [DataMemberAttribute]
        public string Content_TextToInject { get; set;}
        [DataMemberAttribute]
        public bool Content_SuggestionShouldBeInjectedWithSpace {get;set;}
        [DataMemberAttribute]
        public System.Windows.FlowDirection FlowDirection {get;set;}
        [DataMemberAttribute]
        public bool Content_TextAndAlignmentMatchingFlowDirection {get;set;}
        public System.Windows.Size Window_TextBlockSize_Wpf { get; set;}
        public System.Windows.Point Window_Position_Wpf { get; set;}

        public WinformPoint Window_CaretPosition_Winform {get;set;}

        /// <summary>
        /// Sets inline mode, a 10.0 font size, the origin as position, empty display text and a 1x1
        /// size. Everything else keeps its type default, for example dark mode off, FlowDirection
        /// LeftToRight and a null Content_TextToInject.
        /// </summary>
        public static Out_SuggestionPresentorRequest CreateDefault()
        {
            return new Out_SuggestionPresentorRequest()
                {
                    Visual_RenderingMode = RenderingMode.Inline,
                    Font_FontSize_Wpf = 10.0,
                    Window_Position_Wpf = new System.Windows.Point(0.0, 0.0),
                    Content_TextToPresent = string.Empty,
                    Window_TextBlockSize_Wpf = new System.Windows.Size(1.0, 1.0),
                };
        }
        public System.Windows.FontStyle FontStyle()
        {
            if (Font_IsFontItalicized)
            {
                return System.Windows.FontStyles.Italic;
            }
            else
            {
                return System.Windows.FontStyles.Normal;
            }
        }

        /// <summary>
        /// Dark mode gives LightBlue and light mode LightSlateGray; both are shared frozen WPF
        /// brushes, not new instances.
        /// </summary>
        public System.Windows.Media.Brush ForegroundColor()
        {
            if (Visual_IsInDarkMode)
            {
                return System.Windows.Media.Brushes.LightBlue;
            }
            return System.Windows.Media.Brushes.LightSlateGray;
        }

        /// <summary>
        /// Inline mode draws with a transparent background over the document; any other mode paints
        /// Visual_DocumentBackColor with a new SolidColorBrush built on each call.
        /// </summary>
        public System.Windows.Media.Brush BackgroundColor()
        {
            if (Visual_RenderingMode == RenderingMode.Inline)
            {
                return System.Windows.Media.Brushes.Transparent;
            }
            return new System.Windows.Media.SolidColorBrush(Visual_DocumentBackColor);
        }

        /// <summary>
        /// Inline returns full opacity 1.0, and every other mode returns 0.8, so a non-inline box
        /// lets 20 percent of what lies beneath show through.
        /// </summary>
        public double Opacity()
        {
            if (Visual_RenderingMode == RenderingMode.Inline)
            {
                return 1.0;
            }
            return 0.8;
        }
    }
}
