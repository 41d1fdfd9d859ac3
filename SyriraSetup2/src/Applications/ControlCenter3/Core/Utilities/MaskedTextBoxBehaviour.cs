/*
 * Gives a WPF TextBox placeholder behaviour: the text and foreground the box has when Create is
 * called become the mask. Create records these values and hooks PreviewKeyDown and LostFocus on
 * the box. Any key other than an arrow or page key clears a shown mask and switches to white text
 * before the character is typed. An empty box gets its mask back on an unmodified navigation key
 * or when it loses focus. GetText reports the mask as empty, and SetText switches to typing colors
 * before setting a value.
 */
using Syrira.Infra.PortableLibrary.CoreExtensions;
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Syrira.Applications.ControlCenter3.Core.Utilities
{
	public class MaskedTextBoxBehaviour
	{
		//-------------------------------------------------------------------------
		public static MaskedTextBoxBehaviour Create(TextBox textBox)
		{
			// The box's current Text and Foreground are read here, so the mask must already be in
			// the box before Create is called.
			var result = new MaskedTextBoxBehaviour
			{
				TextBox = textBox,
				MaskedText = textBox.Text,
				MaskForeground = textBox.Foreground
			};
			result.WireMaskedTextBoxBehaviour();
			return result;
		}
		private MaskedTextBoxBehaviour()
		{
		}
		//-------------------------------------------------------------------------
		public TextBox TextBox { get; set; }
		public String MaskedText { get; set; }
		public Brush MaskForeground { get; set; }
		private void WireMaskedTextBoxBehaviour()
		{
			// If PasswrdTextBox has focus while it has unsubmitted text, clear and set normal color.
			TextBox.PreviewKeyDown += (sender, args) =>
			{
				// SPECIAL ACTION FOR NAVIGATION KEYS
				if (args.Key.IsNavigationKey())
				{
					// A navigation key pressed with any modifier held leaves the box as it is.
					if (Keyboard.Modifiers != ModifierKeys.None)
						return;
					if (TextBox.Text.IsNullOrEmpty())
					{
						SetMasked();
					}
					return;
				}

				// NOT A SPECIAL KEY..
				if (TextBox.Text == MaskedText)
					SetTyping();
			};

			// If PasswrdTextBox loses focus while it is empty, restore the masked text and color.
			TextBox.LostFocus += (sender, args) =>
			{
				if (TextBox.Text.IsNullOrEmpty())
					SetMasked();
			};
		}
		//-------------------------------------------------------------------------
		public void InitToMaskedState()
		{
			SetMasked();
		}
		/// <summary>
		/// Typed text is always white, whatever foreground the box had at creation.
		/// </summary>
		private void SetTyping()
		{
			TextBox.Text = String.Empty;
			TextBox.Foreground = Brushes.White;
		}
		private void SetMasked()
		{
			TextBox.Text = MaskedText;
			TextBox.Foreground = MaskForeground;
		}
		//-------------------------------------------------------------------------
		public void SetText(String text)
		{
			// Setting an empty string leaves an empty box in white until a navigation key or lost
			// focus brings the mask back.
			SetTyping();
			TextBox.Text = text;
		}
		public String GetText()
		{
			var result = TextBox.Text.SafeTrim();
			// The trimmed text is compared with the mask, so a user who typed exactly the mask's
			// own words also gets an empty result.
			if (result == MaskedText)
				return String.Empty;
			return result;
		}
	}
	//-------------------------------------------------------------------------
	internal static class MaskedTextBoxBehaviourExtensions
	{
		/// <summary>
		/// Only the four arrows and Page Up/Down count. Home, End and Tab do not, so they clear a
		/// shown mask like any other key.
		/// </summary>
		internal static Boolean IsNavigationKey(this Key e)
		{
			if (e == Key.Left ||
				e == Key.Right ||
				e == Key.Up ||
				e == Key.Down ||
				e == Key.PageUp ||
				e == Key.PageDown)
				return true;
			return false;
		}
	}
}
