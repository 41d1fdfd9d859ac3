/*
 * Holds a category's word and sequence entries and converts each one into a corpus Word or
 * Sequence through CreateCorpusEntry, passing the entry's C and F values.
 */
using System;
using System.Collections.Generic;
using Syrira.Corpus.Common.LKCompression;
using Syrira.Infra.CommonExtensions;
using Syrira.Model.TextAnalysis.Sequencing;

namespace Syrira.Corpus.Common.UserCategories
{
	public class CustomCategoryLanguageEntry
	{
		public List<S> Sequences
		{
			get { return mSequences; }
			set { mSequences = value; }
		}

		public List<W> Words
		{
			get { return mWords; }
			set { mWords = value; }
		}

		public bool IsEmpty()
		{
			return Words.IsNullOrEmpty() && Sequences.IsNullOrEmpty();
		}

		/// <summary>
		/// Returns null both when there are no sequences and when any conversion throws, so callers
		/// cannot tell these cases apart.
		/// </summary>
		public List<Sequence> ExportSequences()
		{
			try
			{
				return Sequences.IsNullOrEmpty() ? null : Sequences.SafeConvertAll(e => Sequence.CreateCorpusEntry(e.C, e.F));
			}
			catch (Exception)
			{
				return null;
			}
		}

		public List<Word> ExportWords()
		{
			try
			{
				return Words.IsNullOrEmpty() ? null : Words.SafeConvertAll(e => Word.CreateCorpusEntry(e.C, e.F));
			}
			catch (Exception)
			{
				return null;
			}
		}

		private List<S> mSequences;
		private List<W> mWords;
	}
}
