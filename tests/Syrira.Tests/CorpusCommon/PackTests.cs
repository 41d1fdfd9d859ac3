namespace Syrira.Tests.CorpusCommon
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Syrira.Corpus.Common;
    using Syrira.Corpus.Common.Abstraction;
    using Syrira.Corpus.Common.Grammar;
    using Syrira.Corpus.Common.LKCompression;
    using Xunit;

    public class PackTests
    {
        static SyriraPredictionsBank Bank(params string[] words)
        {
            return new SyriraPredictionsBank
            {
                Language3Iso = "eng",
                Words = words.Select((w, i) => new W { C = w, F = (uint)(i + 1) }).ToList(),
                Sequences = new List<S> { new S { C = words, F = 7 } }
            };
        }

        [Fact]
        public void LanguagePack_RoundTripsTrendsAndEveryCategory()
        {
            using (var t = new TempDir())
            {
                var pack = SyriraLanguagePackage.Create("eng");
                pack.LanguageTrendingPredictionsBank = Bank("hello", "world");
                pack.CategoryPredictionsBanks.Add("sports", Bank("goal", "match"));
                pack.CategoryPredictionsBanks.Add("music", Bank("song", "band"));

                Assert.True(pack.GenerateZipFileFromLanguageBankInstance(t.Root));
                var file = t.File("eng".DpmFilename());
                var read = file.ExtractEntireZippedLanguagePack();

                Assert.Equal("eng", read.Language3Iso);
                Assert.Equal(new[] { "hello", "world" }, read.LanguageTrendingPredictionsBank.Words.Select(w => w.C));
                Assert.Equal(new[] { "music", "sports" }, read.CategoryPredictionsBanks.Keys.OrderBy(k => k));
                Assert.Equal(new[] { "goal", "match" }, read.CategoryPredictionsBanks["sports"].Sequences[0].C);
                Assert.Equal("band", file.ExtractCategoryTrendingFromZipFile(" Music ").Words[1].C);
                Assert.Equal(2u, file.ExtractLanguageTrendingFromZipFile().Words[1].F);
                Assert.Null(file.ExtractCategoryTrendingFromZipFile("cooking"));
            }
        }

        [Fact]
        public void NeuralNetworkPack_RestoresEveryFileUnderLanguageFolder()
        {
            using (var t = new TempDir())
            {
                var src = t.Dir("src");
                // Name lengths 4, 8 and 12 bytes give Base64 with "=", "=" and no padding.
                var files = new Dictionary<string, byte[]> { { "a.nn", new byte[] { 1, 2 } }, { "model.bn", new byte[] { 3 } }, { "weights.data", new byte[300] } };
                foreach (var f in files)
                    File.WriteAllBytes(Path.Combine(src, f.Key), f.Value);

                var zip = src.GenerateZipFileFromNNDirectory("eng", t.Dir("zip"));
                var outDir = zip.ExtractNNZipFileToDirectory("eng", t.Dir("out"));

                Assert.Equal(Path.Combine(t.Root, "out", "eng"), outDir);
                foreach (var f in files)
                    Assert.Equal(f.Value, File.ReadAllBytes(Path.Combine(outDir, f.Key)));
            }
        }

        [Fact]
        public void NeuralNetworkPack_UnreadableFileGivesNull()
        {
            using (var t = new TempDir())
            {
                File.WriteAllText(t.File("eng.lk"), "not a zip");
                Assert.Null(t.File("eng.lk").ExtractNNZipFileToDirectory("eng", t.Root));
            }
        }

        [Fact]
        public void GrammarModel_RoundTrips()
        {
            using (var t = new TempDir())
            {
                var model = new EnglishGrammarTagGramModel
                {
                    Repostory = new EnglishGrammarModel_Repostory { Adjectives = new List<string> { "big", "red" }, Pronouns = new List<string> { "he", "she" } },
                    TagGrams = new EnglishGrammarModel_TagGrams { TwoTagGrams = new List<string> { "DT NN", "JJ NN" } }
                };
                var path = t.File("eng".TgmFilename());

                Assert.True(model.GenerateZipFileFromEnglishModelInstance(path));
                var read = path.ExtractZipFileFromEnglishGrammarModel();

                Assert.Equal(model.Repostory.Adjectives, read.Repostory.Adjectives);
                Assert.Equal(model.Repostory.Pronouns, read.Repostory.Pronouns);
                Assert.Equal(model.TagGrams.TwoTagGrams, read.TagGrams.TwoTagGrams);
            }
        }

        [Fact]
        public void Abstractor_RoundTripsAndUnreadableFileGivesNull()
        {
            using (var t = new TempDir())
            {
                var model = new AbstractionPackage
                {
                    WordMappers = new Dictionary<string, string> { { "Paris", "CITY" }, { "Monday", "DAY" } },
                    Abstractors = new Dictionary<string, AbstractedWordType> { { "CITY", AbstractedWordType.City }, { "DAY", AbstractedWordType.DayOfWeek } }
                };
                var path = t.File("eng".AbtFilename());

                Assert.True(model.GenerateAbstractorZipFile(path));
                var read = path.ExtractAbstractorZipFile();

                Assert.Equal(model.WordMappers, read.WordMappers);
                Assert.Equal(model.Abstractors, read.Abstractors);

                File.WriteAllText(path, "not a zip");
                Assert.Null(path.ExtractAbstractorZipFile());
            }
        }
    }
}
