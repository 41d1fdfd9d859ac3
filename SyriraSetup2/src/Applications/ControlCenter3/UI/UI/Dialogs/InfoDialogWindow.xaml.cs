/*
 * Modal message window with three layouts: Info shows only an OK button, YesNo returns the user's
 * choice, and CustomAction shows one caller-labelled button that runs a callback. Each static
 * method creates a new window, makes one of the three button panels visible, wires its buttons and
 * blocks in ShowDialog until the window closes. The constructor adds the activation border and,
 * once the window has loaded, wires the corner and OK buttons and brings the window to front.
 */
using System;
using System.Windows;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;

namespace Syrira.Applications.ControlCenter3.UI.UI.Dialogs
{
	public partial class InfoDialogWindow : Window
	{
		public InfoDialogWindow()
		{
			InitializeComponent();
			this.UpdateWindowBordersBasedOnActivation();
			this.Loaded += (sender, args) =>
			{
				// These handlers are wired in every layout, and they close the window without
				// setting DialogResult.
				CornerXButton.Click += (s, a) => Close();
				OkayButton.Click += (s, a) => Close();
				this.BringToFront();
			};
		}

		//-------------------------------------------------------------------------
		public static void Info(String text)
		{
			var w = new InfoDialogWindow();
			// Info keeps Enter as a close key; YesNo and CustomAction close only on Escape.
			w.CloseWindowBasedOnPressingTriggerKeys();
			w.InfoMainText.Text = text;
			w.YesNo_StackPanel.Visibility = Visibility.Collapsed;
			w.Okay_StackPanel.Visibility = Visibility.Visible;
			w.CustomAction_StackPanel.Visibility = Visibility.Collapsed;
			w.ShowDialog(); // Blocking!
		}
		//-------------------------------------------------------------------------
		public static Boolean YesNo(String text)
		{
			var w = new InfoDialogWindow();
			// With Enter off, only Escape, the corner button, Yes or No close the window.
			w.CloseWindowBasedOnPressingTriggerKeys(enter: false);
			w.InfoMainText.Text = text;
			w.YesNo_StackPanel.Visibility = Visibility.Visible;
			w.Okay_StackPanel.Visibility = Visibility.Collapsed;
			w.CustomAction_StackPanel.Visibility = Visibility.Collapsed;
			w.YesButton.Click += (sender, args) =>
			{
				w.DialogResult = true;
				w.Close();
			};
			w.NoButton.Click += (sender, args) =>
			{
				w.DialogResult = false;
				w.Close();
			};
			var result = w.ShowDialog(); // Blocking!
			// Only Yes gives true; No, Escape and the corner button all give false.
			return result.HasValue && result.Value == true;
		}
		//-------------------------------------------------------------------------
		public static void CustomAction(String text, String customActionName, Action clickHandler)
		{
			var w = new InfoDialogWindow();
			w.CloseWindowBasedOnPressingTriggerKeys(enter: false);
			w.InfoMainText.Text = text;
			w.YesNo_StackPanel.Visibility = Visibility.Collapsed;
			w.Okay_StackPanel.Visibility = Visibility.Collapsed;
			w.CustomAction_StackPanel.Visibility = Visibility.Visible;
			w.CustomActionButton.Content = customActionName;
			w.CustomActionButton.Click += (sender, args) =>
			{
				// The callback runs before the window closes. Escape or the corner button closes
				// the window without calling it.
				clickHandler();
				w.Close();
			};
			w.ShowDialog(); // Blocking!
		}
	}
}
