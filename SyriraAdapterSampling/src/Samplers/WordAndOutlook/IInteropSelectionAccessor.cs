using Microsoft.Office.Interop.Word;

namespace Syrira.Adapter.Sampling.Samplers.WordAndOutlook
{
	/// <summary>
	/// Gives samplers scoped access to the current selection together with the round used for
	/// caching.
	/// </summary>
	internal interface IInteropSelectionAccessor
	{
		void WorkWithSelection(System.Action<Selection> action);        

		long Round
		{
			get;
		}
	}
}
