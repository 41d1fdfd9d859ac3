/*
 * Turns a TextBox into a field with placeholder text. The text and foreground the box holds when
 * Create runs become the mask. The mask is cleared when the user starts typing, and restored when
 * the box is left empty on focus loss or on a navigation key pressed without modifiers. GetText
 * hides the mask from callers by reporting it as empty.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Syrira.Infra.CommonExtensions;

namespace Syrira.Applications.ControlCenter3.Core.Utilities
{
    public class MaskedTextBoxBehaviour
    {
        private TextBox _textBox;

        private string _mskedText;

        private Brush _maskForeground;

        /// <summary>
        /// Call this after the box's initial text and foreground are set, since those values are
        /// captured here as the mask.
        /// </summary>
        public static MaskedTextBoxBehaviour Create(TextBox textBox)
        {
            var m = new MaskedTextBoxBehaviour
                {
                    TextBox = textBox,
                    MaskedText = textBox.Text,
                    MaskForeground = textBox.Foreground
                };
            m.Init();

            return m;
        }

        private MaskedTextBoxBehaviour()
        {
        }

        public TextBox TextBox
        {
            get { return _textBox; }
            set { _textBox = value; }
        }

        public string MaskedText
        {
            get { return _mskedText; }
            set { _mskedText = value; }
        }

        public Brush MaskForeground
        {
            get { return _maskForeground; }
            set { _maskForeground = value; }
        }

        private void Init()
        {
            TextBox.PreviewKeyDown += TextBoxPreviewKeyDown;
            TextBox.LostFocus += TextBoxLostFocus;
        }

        public void InitToMaskedState()
        {
            SetMaskedState();
        }

        private void SetUnmaskedState()
        {
            TextBox.Text = string.Empty;
            // Typed text is always shown in white, whatever the box's original foreground was.
            TextBox.Foreground = Brushes.White;
        }

        private void SetMaskedState()
        {
            TextBox.Text = MaskedText;
            TextBox.Foreground = MaskForeground;
        }

        /// <summary>
        /// Leaves the mask state first so the new text gets the white foreground; passing an empty
        /// string leaves the box blank until focus is lost or a navigation key is pressed.
        /// </summary>
        public void SetText(string text)
        {
            SetUnmaskedState();
            TextBox.Text = text;
        }

        public string GetText()
        {
            var textOrMask = TextBox.Text.SafeTrim();
            // Text the user typed that happens to equal the mask is also reported as empty.
            if (textOrMask == MaskedText)
            {
                return string.Empty;
            }
            return textOrMask;
        }

        private void TextBoxPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!KeyExtensions.IsNavigationKey(e.Key))
            {
                // This runs before the key produces any input, so clearing the mask here lets the
                // first typed character land in an empty box.
                if (TextBox.Text == MaskedText)
                {
                    SetUnmaskedState();
                }

                return;
            }

            if (Keyboard.Modifiers != ModifierKeys.None)
            {
                return;
            }

            if (TextBox.Text.IsNullOrEmpty())
            {
                SetMaskedState();
            }
        }

        private void TextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            if (TextBox.Text.IsNullOrEmpty())
            {
                SetMaskedState();
            }
        }
    }
}
