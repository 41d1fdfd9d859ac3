/*
 * Holds two frequency tables keyed by text, one of words and one of sequences, and moves them
 * between a compressed file, in-memory dictionaries and model objects. Load reads both tables from
 * one path by parsing lines of the form frequency:text, and SaveToFile writes that same line
 * format back. SetGSN merges into whatever Words already holds, so SetLSN must be called before
 * it, or SetLSN will replace the merged result. ExportWords and ExportSequences turn the tables
 * into model entries.
 */
using Syrira.Corpus.Common.LKCompression;
using Syrira.Infra.CommonExtensions;

using Syrira.Model.TextAnalysis.Sequencing;

using System;
using System.Collections.Generic;

namespace Syrira.Corpus.Common {
	public class BusinessPlexusOutput {

		#region Static

		public static BusinessPlexusOutput CreateNew() {
			return new BusinessPlexusOutput();
		}

		/// <summary>
		/// Returns null when the length helper reports zero bytes for the path; otherwise both
		/// tables are read from the same file, and either one can be null when its section has no
		/// parsable lines.
		/// </summary>
		public static BusinessPlexusOutput Load(string fullPath) {
			if (fullPath.SafeFileLengthInBytes() == 0)
				return null;
			var bo = CreateNew();
			bo.Words = CreateLocalSemanticNetworkFromContent(SyriraBanksCompressionExtensions.LoadLocalSemanticNetworkFromFile(fullPath));
			bo.Sequences = CreateLocalSemanticNetworkFromContent(SyriraBanksCompressionExtensions.LoadLocallyLinkedSequencesFromFile(fullPath));
			return bo;
		}

		/// <summary>
		/// Parses lines of the form "frequency:text", e.g. "42:hello world" gives key "hello world"
		/// with 42. Only the first colon splits, so the text may hold colons. Lines without a colon,
		/// with a zero frequency or an empty text are skipped; the first occurrence of a duplicate text wins. Returns null for empty content.
		/// </summary>
		static Dictionary<string, uint> CreateLocalSemanticNetworkFromContent(string content) {
			if (content.IsNullOrEmpty())
				return null;
			var lines = content.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
			if (lines.IsNullOrEmpty())
				return null;
			var result = new Dictionary<string, uint>();
			var idx = 0;
			// The empty check above guarantees at least one line, so reading index 0 before
			// testing the bound stays in range.
			while (true) {
				var line = lines[idx];
				if (!line.IsNullOrEmpty()) {
					var columns = line.Split(new[] { ':' }, 2);
					if (columns.SafeCount() == 2) {
						var word = columns[1].Trim();
						var freq = columns[0].Trim().ParseToInteger();
						if (freq != 0 && !word.IsNullOrEmpty()) {
							if (!result.ContainsKey(word))
								result.Add(word, (uint)freq);
						}
					}
				}
				idx++;
				if (idx >= lines.Length)
					break;
			}
			return result;
		}

		#endregion

		#region Ctr

		private BusinessPlexusOutput() {

		}

		#endregion

		#region Members

		Dictionary<string, uint> words;
		Dictionary<string, uint> sequences;

		#endregion

		#region Properties

		public Dictionary<string, uint> Words {
			get { return words; }
			set { words = value; }
		}

		public Dictionary<string, uint> Sequences {
			get { return sequences; }
			set { sequences = value; }
		}

		#endregion

		#region Methods

		public void SetLSN(Dictionary<string, uint> localSemanticNetwork) {
			Words = localSemanticNetwork;
		}

		/// <summary>
		/// Merges by keeping the larger frequency for each key: Words {a:3} merged with {a:5, b:1}
		/// becomes {a:5, b:1}. A null or empty Words is replaced by a fresh dictionary, so a
		/// dictionary handed to SetLSN is only changed here when it already has entries.
		/// </summary>
		public void SetGSN(Dictionary<string, uint> globalSemanticNetwork) {
			if (Words.IsNullOrEmpty())
				Words = new Dictionary<string, uint>();
			foreach (var kvp in globalSemanticNetwork) {
				var key = kvp.Key;
				var value = kvp.Value;
				uint existingValue;
				if (Words.TryGetValue(key, out existingValue)) {
					if (value > existingValue)
						Words[key] = value;
				}
				else
					Words.Add(key, value);
			}
		}

		public void SetSequences(Dictionary<string, uint> locallyLinkedSequences) {
			Sequences = locallyLinkedSequences;
		}

		/// <summary>
		/// Each table becomes lines of value:key, the form Load parses, and an empty or null table
		/// is passed on as null. Any exception, from formatting or from writing, yields false
		/// instead of propagating.
		/// </summary>
		public bool SaveToFile(string fullPath) {
			try {
				string words = null;
				if(Words.SafeAny())
					words = Words.SafeConvertAll(e => "{0}:{1}".SafeFormat(e.Value, e.Key)).JoinByString(Environment.NewLine);
				string sequences = null;
				if(Sequences.SafeAny())
					sequences = Sequences.SafeConvertAll(e => "{0}:{1}".SafeFormat(e.Value, e.Key)).JoinByString(Environment.NewLine);
				SyriraBanksCompressionExtensions.SaveToFile(fullPath, null, words, sequences);
				return true;
			}
			catch (Exception) {
				return false;
			}
		} 

		#endregion

		public List<Sequence> ExportSequences() {
			if (Sequences.IsNullOrEmpty())
				return null;
			// Each key is split on single spaces into tokens, so "new york" becomes two elements
			// that carry the stored frequency.
			return Sequences.SafeConvertAll(e => Sequence.CreateCorpusEntry(e.Key.Split(' '), e.Value));
		}

		public List<Word> ExportWords() {
			if (Words.IsNullOrEmpty())
				return null;
			return Words.SafeConvertAll(e => Word.CreateCorpusEntry(e.Key, e.Value));
		}

	}
}
