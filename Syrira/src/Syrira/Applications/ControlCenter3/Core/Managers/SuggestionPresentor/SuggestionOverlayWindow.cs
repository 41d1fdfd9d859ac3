using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Syrira.Applications.ControlCenter2.Controllers.Notifications.PopupBehaviour;
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service;
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.Out;

namespace Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor
{
    /// <summary>
    /// The borderless, click-through, topmost window that shows a suggestion near the caret. Creating
    /// it hands it to the presentor controller, whose show and hide requests it then carries out on
    /// its own thread, and whose sound it plays.
    /// </summary>
    public class SuggestionOverlayWindow : Window
    {
        private readonly TextBlock mSuggestionBlock = new TextBlock();

        public SuggestionOverlayWindow()
        {
            WindowStyle = WindowStyle.None;
            AllowsTransparency = true;
            Background = Brushes.Transparent;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            ShowActivated = false;
            Topmost = true;
            Focusable = false;
            IsHitTestVisible = false;
            Content = mSuggestionBlock;
            this.HideFromAppearInAltTabUsingWin32Api();

            SuggestionPresentorController.Instance.SuggestionWindow = this;
            SuggestionPresentorController.Instance.ShowSuggestionHandler = ShowSuggestion;
            SuggestionPresentorController.Instance.HideSuggestionHandler = Hide;
            // No sound file is among the files: the system's default sound.
            SuggestionPresentorController.Instance.SoundPlayerHandler = SystemSounds.Beep.Play;
        }

        /// <summary>
        /// Lays the suggestion out as the request says; a request that could not be built (null)
        /// hides the window.
        /// </summary>
        private void ShowSuggestion(Out_SuggestionPresentorRequest request)
        {
            if (request == null)
            {
                Hide();
                return;
            }

            mSuggestionBlock.Text = request.Content_TextToPresent;
            mSuggestionBlock.FontFamily = new FontFamily(request.Font_FontName);
            mSuggestionBlock.FontSize = request.Font_FontSize_Wpf;
            mSuggestionBlock.FontStyle = request.FontStyle();
            mSuggestionBlock.FlowDirection = request.FlowDirection;
            mSuggestionBlock.Foreground = request.ForegroundColor();
            mSuggestionBlock.Background = request.BackgroundColor();
            Opacity = request.Opacity();
            Left = request.Window_Position_Wpf.X;
            Top = request.Window_Position_Wpf.Y;
            Width = request.Window_TextBlockSize_Wpf.Width;
            Height = request.Window_TextBlockSize_Wpf.Height;
            Show();
        }
    }
}
