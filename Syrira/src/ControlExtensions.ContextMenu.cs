/*
 * Appends an item to a toggle button's context menu by copying the look of a prototype menu item,
 * creating the menu on first use. Repeated calls add more items, each running its own action on
 * click.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

internal static partial class ControlExtensions
{
	///<summary> Make context menu of this very same type </summary>
	internal static void AttachContextMenu( this ToggleButton button, MenuItem prototypeItem, ContextMenu prototypeParent, Action action )
	{
		if( button.ContextMenu == null )
		{
			button.ContextMenu = new ContextMenu() {
				Style = prototypeParent.Style
			};
		}

		// The prototype header must be a StackPanel whose first child is an Image and second a
		// TextBlock; otherwise a cast yields null and the reads below throw.
		var prototypeHeader = prototypeItem.Header as StackPanel;
		var prototypeImage  = (prototypeHeader.Children[ 0 ] as Image);
		var prototypeLabel  = prototypeHeader.Children[ 1 ] as TextBlock;

		// New elements are built because a WPF element can have only one parent.
		var freshItem = new MenuItem() {
			FontFamily = prototypeItem.FontFamily,
			Header = new StackPanel() {
				Margin = prototypeHeader.Margin,
				Orientation = prototypeHeader.Orientation,
				Children = {
					new Image() { Source = prototypeImage.Source, Height = prototypeImage.Height, Width = prototypeImage.Width },
					new TextBlock() { Padding = prototypeLabel.Padding, FontSize = prototypeLabel.FontSize, Text = prototypeLabel.Text }
				}
			},
		};

		freshItem.Click += ( sender, args ) => action();

		button.ContextMenu.Items.Add( freshItem );
	}

}
