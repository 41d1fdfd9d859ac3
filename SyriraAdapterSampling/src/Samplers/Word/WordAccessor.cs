using Syrira.Adapter.CentralWcfConnector.Clients;using Syrira.Adapter.Sampling.Samplers.WordAndOutlook;using Microsoft.Office.Interop.Word;using System;namespace Syrira.Adapter.Sampling.Samplers.Word
{
	internal class WordAccessor : IInteropSelectionAccessor
	{
		internal Samplers.Application_Round_Accessor RoundAccessor
		{
			get;
			set;
		}

		public static WordAccessor Create(Application word, Samplers.Application_Round_Accessor roundAccessor)
		{
			return new WordAccessor
			{
				Word = word,
				RoundAccessor = roundAccessor
			};
		}

		private WordAccessor()
		{
		}
		
		public long Round
		{
			get
			{
				return RoundAccessor.Round;
			}
		}			

		public Application Word
		{
			get;
			set;
		}		

		/// <summary>
		/// The selection is released once the action returns, so the action must not keep it.
		/// </summary>
		public void WorkWithSelection(Action<Selection> action)
		{
			Word.Selection.SafeComRelease(action);
		}
	}
}
