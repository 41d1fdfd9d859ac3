/*
 * Builds a toggle button styled from the theme resources reachable from the given border, so the
 * button follows whatever resource scope that border sits in; its label is a fixed-width, wrapping
 * white text block.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Syrira.Applications.ControlCenter3.Core.Managers;

static class BorderToggleExtensions {
  /// <summary>
  /// FindResource throws when a key cannot be resolved from this border's scope, and each cast
  /// throws if the resource has another type.
  /// </summary>
  internal static ToggleButton CreateToggleButton(this Border border, string text, bool isChecked) {
    return new ToggleButton {
        IsChecked = isChecked,
        Width = (double)border.FindResource(ThemeManager.ResourceKeys_Dimensions.PackButtonCleanWidth),
        Height = (double)border.FindResource(ThemeManager.ResourceKeys_Dimensions.PackButtonHeight),
        Style = (Style)border.FindResource(ThemeManager.ResourceKeys.ColorlessButtonStyleKey),
        FontSize = (double)border.FindResource(ThemeManager.ResourceKeys_Dimensions.MediumFontSize),
        Margin = (System.Windows.Thickness)border.FindResource(ThemeManager.ResourceKeys.ThicknessRightFive),
        Content = new TextBlock() {
          Width = 110,
          TextWrapping = TextWrapping.Wrap,
          Foreground = Brushes.White,
          TextAlignment = TextAlignment.Center,
          Text = CollectionExtensions.ReplaceSentinel(text)
        }
    };
  }
}
