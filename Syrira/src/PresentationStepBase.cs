/*
 * Base for the presentation steps. Each step reads SuggestionInput and the shared
 * PresenterRequest, writes its results back, and returns false from Apply when it cannot produce
 * its part.
 */
using System.Windows;
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.In;
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.Out;


internal abstract class PresentationStepBase
{
	public abstract bool Apply();

	public Window OverlayWindow { get; set; }

	public In_PresentSuggestion SuggestionInput { get; set; }

	public Out_SuggestionPresentorRequest PresenterRequest { get; set; }
}
