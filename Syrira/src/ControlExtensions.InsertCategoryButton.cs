/*
 * Places a category button in the custom panel: local ones just before the shared-categories
 * header and shared ones at the end, so local buttons stay above shared ones.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Syrira.Applications.ControlCenter3.Core;
using Syrira.Applications.ControlCenter3.Core.Managers.Categories;
using Syrira.Applications.ControlCenter3.Core.Managers.Categories.Custom;
using Syrira.Corpus.Common.UserCategories;
using CustomCategoryType = Syrira.Applications.ControlCenter3.Core.Managers.Categories.Custom.CustomCategoryType;

internal static partial class ControlExtensions
{
	internal static void InsertCategoryButton( this CustomCategoriesUIRepository repository
		, CustomCategoryType type, ToggleButton button )
	{
		// If the header panel is not among the children, a local button falls through and is never
		// added; other types are never added either.
		if( type == CustomCategoryType.Local )
		{//local custom category ALWAYS goes ABOVE shared categories
			for( int i = 0;i < repository.Custom_Panel.Children.Count;i++ )
			{
				if( repository.Custom_Panel.Children[ i ] == repository.SharedCategories_HeaderPanel )
				{
					repository.Custom_Panel.Children.Insert( i, button );
					return;
				} 
			}
		}

		if( type == CustomCategoryType.Shared )
			repository.Custom_Panel.Children.Add( button );
	}

}
