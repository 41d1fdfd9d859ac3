/*
 * Resets the custom categories UI by blanking the counter and removing every ToggleButton from the
 * panel, leaving other children such as header panels in place.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Syrira.Applications.ControlCenter3.Core;
using Syrira.Applications.ControlCenter3.Core.Managers.Categories;
using Syrira.Applications.ControlCenter3.Core.Managers.Categories.Custom;
using Syrira.Corpus.Common.UserCategories;

internal static partial class ControlExtensions
{
	/// <summary>
	/// Remove currently added buttons from user interface
	/// </summary>
	internal static void ClearCategoryButtons( this CustomCategoriesUIRepository repository )
	{
		repository.Custom_Counter.Text = string.Empty;
		repository.Custom_Counter.Tag = 0;

		var uiPanel = repository.Custom_Panel;
		for( var i = 0;i < uiPanel.Children.Count;i++ )
		{
			var element = uiPanel.Children[ i ];
			if( element is ToggleButton )
			{
				uiPanel.Children.Remove( element );
				// Later children shift down one index after a removal; stepping back keeps the
				// next button from being skipped.
				i--;
			}
		}
	}

}
