/*
 * Builds a toggle button that shows a custom category's icon, bold name, friendly type and
 * creation date. Sizes, margins, brushes and style come from resources found through the scroller,
 * so the keys must resolve from its place in the element tree or from application resources. The
 * button is returned unattached; InsertCategoryButton places it in the panel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

using Syrira.Applications.ControlCenter3.Core;
using Syrira.Applications.ControlCenter3.Core.Managers.Categories;
using Syrira.Applications.ControlCenter3.Core.Managers.Categories.Custom;
using Syrira.Corpus.Common.UserCategories;
using CustomCategoryType = Syrira.Applications.ControlCenter3.Core.Managers.Categories.Custom.CustomCategoryType;
using Syrira.Infra.CommonExtensions;

internal static partial class ControlExtensions
{
	/// <summary> Construct element that UI can use to visualize and operate with CustomCategory </summary>
	internal static ToggleButton CreateCategoryButton( this ScrollViewer scroller, CustomCategoryType type
		, ImageSource image, CustomCategory header, bool isChecked )
	{
		// Each cast needs the resource to hold that exact type; a missing key or a wrong type
		// throws here.
		var categoryButton = new ToggleButton() {
			IsChecked = isChecked,
			
			Width  = (double)scroller.FindResource( S.Store.CustomCategories.Button.Horizontal.Width ),
			Height = (double)scroller.FindResource( S.Store.CustomCategories.Button.Horizontal.Height ),
			Style  = (Style)scroller.FindResource( S.Store.CustomCategories.Button.Style ),
			FontSize = (double)scroller.FindResource( S.Store.CustomCategories.Button.Horizontal.FontSize ),
			Margin = (Thickness)scroller.FindResource( S.Store.CustomCategories.Button.Horizontal.Margin) ,
		};
		// Icon on the left, with a vertical stack of name, type and date text to its right; local
		// categories get a 23-unit icon and all other types 18.
		var contentPanel = new StackPanel() {
			Orientation = Orientation.Horizontal, 
			Width = (double)scroller.FindResource( S.Store.CustomCategories.Button.Horizontal.Panel.Width ),
			Children = {
				new Image() { Source = image.Clone() /*No cloning - no icon! DO NOT DELETE!*/
					, Margin = (Thickness)scroller.FindResource( S.Store.CustomCategories.Button.Horizontal.Panel.Image.Margin ) 
					, Height = (type == CustomCategoryType.Local ? 23 : 18) //dirty hard-coded solution
				},
				
				new StackPanel() {
					Orientation = Orientation.Vertical,
					Children = { 
						new TextBlock() {
							// The name wraps within the resource width and is cut off at
							// MaxHeight. The date below it uses the invariant d/M/yyyy pattern, so
							// the day comes before the month without leading zeros whatever the
							// user's culture.
							Foreground = Brushes.White,
							Width = (double)scroller.FindResource( S.Store.CustomCategories.Button.Horizontal.Panel.Text.Width  ),
							MaxHeight = (double)scroller.FindResource( S.Store.CustomCategories.Button.Horizontal.Panel.Text.MaxHeight ),
							FontWeight = System.Windows.FontWeights.Bold,
							FontSize = (double)scroller.FindResource( S.Store.CustomCategories.Button.Horizontal.Panel.Text.FontSize ),
							HorizontalAlignment = HorizontalAlignment.Center,
							TextWrapping = TextWrapping.Wrap,
							TextAlignment = TextAlignment.Center,
							Text = header.CustomCategoryName
						},
						
						new TextBlock() {
							Margin = (Thickness)scroller.FindResource( S.Store.CustomCategories.Button.Horizontal.Panel.Annotation.Margin ),
							Foreground = (Brush)scroller.FindResource( S.Store.CustomCategories.Button.Horizontal.Panel.Annotation.Foreground ),
							FontSize = (double)scroller.FindResource( S.Store.CustomCategories.Button.Horizontal.Panel.Annotation.FontSize ),
							HorizontalAlignment = HorizontalAlignment.Center, 
							Text = header.FriendlyCategoryType(),
						},

						new TextBlock() {
							Foreground = (Brush)scroller.FindResource( S.Store.CustomCategories.Button.Horizontal.Panel.Annotation.Foreground ),
							FontSize = (double)scroller.FindResource( S.Store.CustomCategories.Button.Horizontal.Panel.Annotation.FontSize ),
							HorizontalAlignment = HorizontalAlignment.Center,
							Text = ResourceStringsA.CustomCategories.CreatedCustomCategoryDateTimeString.SafeFormat( 
								header.CreatedDateTime.ToString( @"d/M/yyyy", System.Globalization.CultureInfo.InvariantCulture ) ),
						}
					}
				}
			}
		};

		// The content is assigned only after the whole panel tree is built.
		categoryButton.Content = contentPanel;
		return categoryButton;
	}

}
