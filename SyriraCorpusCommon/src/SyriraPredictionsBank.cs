/*
 * Reads prediction banks and language packages from JSON, taken from a string, a plain file or a
 * compressed file, and defines the data they deserialize into. A language package groups one
 * trending bank with banks keyed by category. Each bank carries language and country codes, counts
 * and two lists of entries. The extension helpers return null on failure instead of throwing, so
 * callers must check for null. RootFriendlyName and ToMasterTermsFriendlyName reduce titles that
 * hold '|'-separated variations to the kernelized first variation.
 */
using System;
using System.Collections.Generic;

using Syrira.Model.TextAnalysis.Token.Analysis;

using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using System.IO;

namespace Syrira.Corpus.Common {
	public static class SyriraPredictionsBankExtensions {

		/// <summary>
		/// Takes the text before the first '|', or the whole string when there is none, so
		/// "alpha|beta" is kernelized from "alpha".
		/// </summary>
		public static string RootFriendlyName(this string masterTitleWithVariations) {
			return TokenAnalyzer.KernelizeToken(masterTitleWithVariations.Split('|')[0]);
		}

		/// <summary>
		/// Builds a new dictionary with the same keys, mapping each list element by element through
		/// RootFriendlyName in its original order; the input bank is left unchanged.
		/// </summary>
		public static Dictionary<string, List<string>> ToMasterTermsFriendlyName(this Dictionary<string, List<string>> bank) {
			var result = new Dictionary<string, List<string>>();
			using (var enumerator = bank.GetEnumerator()) {
				while (enumerator.MoveNext()) {
					var kvp = enumerator.Current;
					var value = new List<string>();
					using (var enumerator2 = kvp.Value.GetEnumerator()) {
						while (enumerator2.MoveNext()) {
							value.Add(RootFriendlyName(enumerator2.Current));
						}
					}
					result.Add(kvp.Key, value);
				}
			}
			return result;
		}

		/// <summary>
		/// Any failure, whether reading the file or deserializing its text, returns null.
		/// </summary>
		public static SyriraPredictionsBank ReadPredictionsBank(this string filename) {
			try {
				return File.ReadAllText(filename).JsonDeserialize<SyriraPredictionsBank>();
			}
			catch {
			}
			return null;
		}

		public static SyriraPredictionsBank DeserializeStringContentIntoPredictionsBank(this string content) {
			try {
				return content.JsonDeserialize<SyriraPredictionsBank>();
			}
			catch (Exception) {
				return null;
			}
		}

		/// <summary>
		/// The file bytes are decompressed into a string before deserializing, and any failure
		/// along the way returns null.
		/// </summary>
		public static SyriraLanguagePackage ReadLanguagePack(this string filename) {
			try {
				return File.ReadAllBytes(filename).DecompressBytesAsAString().JsonDeserialize<SyriraLanguagePackage>();
			}
			catch {
			}
			return null;
		}
	}

	/// <summary>
	/// SequencesCount and WordsCount are plain fields; nothing here keeps them equal to the sizes
	/// of Sequences and Words, so they must be set together with the lists.
	/// </summary>
	public class SyriraPredictionsBank {

		CorpusVersion version;
		ContentType contentType;
		string rootTermOriginalName;
		string rootTermInNativeLanguage;
		int internalCount;
		string language3Iso;
		string language2Iso;
		string country;
		int sequencesCount;
		int wordsCount;
		List<S> sequences;
		List<W> words;

		public CorpusVersion Version {
			get { return version; }
			set { version = value; }
		}

		public ContentType ContentType {
			get { return contentType; }
			set { contentType = value; }
		}

		public string RootTermOriginalName {
			get { return rootTermOriginalName; }
			set { rootTermOriginalName = value; }
		}

		public string RootTermInNativeLanguage {
			get { return rootTermInNativeLanguage; }
			set { rootTermInNativeLanguage = value; }
		}

		public int InternalCount {
			get { return internalCount; }
			set { internalCount = value; }
		}

		public string Language3Iso {
			get { return language3Iso; }
			set { language3Iso = value; }
		}

		public string Language2Iso {
			get { return language2Iso; }
			set { language2Iso = value; }
		}

		public string Country {
			get { return country; }
			set { country = value; }
		}

		public int SequencesCount {
			get { return sequencesCount; }
			set { sequencesCount = value; }
		}

		public int WordsCount {
			get { return wordsCount; }
			set { wordsCount = value; }
		}

		public List<S> Sequences {
			get { return sequences; }
			set { sequences = value; }
		}

		public List<W> Words {
			get { return words; }
			set { words = value; }
		}
	}

	public class SyriraLanguagePackage {

		CorpusVersion version;
		string language3Iso;
		string country;
		SyriraPredictionsBank languageTrendingPredictionsBank;
		Dictionary<string, SyriraPredictionsBank> categoryPredictionsBanks;

		/// <summary>
		/// Starts at Version3 with an empty category dictionary and the country derived from the
		/// language code; LanguageTrendingPredictionsBank stays null until it is assigned.
		/// </summary>
		public static SyriraLanguagePackage Create(string language3Iso) {
			return new SyriraLanguagePackage() {
				Version = CorpusVersion.Version3,
				Language3Iso = language3Iso,
				Country = language3Iso.IdentifiedCountry(),
				CategoryPredictionsBanks = new Dictionary<string, SyriraPredictionsBank>()
			};
		}

		public CorpusVersion Version {
			get { return version; }
			set { version = value; }
		}

		public string Language3Iso {
			get { return language3Iso; }
			set { language3Iso = value; }
		}

		public string Country {
			get { return country; }
			set { country = value; }
		}

		public SyriraPredictionsBank LanguageTrendingPredictionsBank {
			get { return languageTrendingPredictionsBank; }
			set { languageTrendingPredictionsBank = value; }
		}

		public Dictionary<string, SyriraPredictionsBank> CategoryPredictionsBanks {
			get { return categoryPredictionsBanks; }
			set { categoryPredictionsBanks = value; }
		}
	}

	/// <summary>
	/// Pairs a string array C with an unsigned value F, which start as null and zero.
	/// </summary>
	public class S {
		string[] c;
		uint f;

		public string[] C {
			get { return c; }
			set { c = value; }
		}

		public uint F {
			get { return f; }
			set { f = value; }
		}
	}

	/// <summary>
	/// Same layout as S, but C holds a single string.
	/// </summary>
	public class W {
		string c;
		uint f;

		public string C {
			get { return c; }
			set { c = value; }
		}

		public uint F {
			get { return f; }
			set { f = value; }
		}
	}
}
