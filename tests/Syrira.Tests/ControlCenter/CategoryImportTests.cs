namespace Syrira.Tests.ControlCenter
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;

    using DocumentFormat.OpenXml;
    using DocumentFormat.OpenXml.Packaging;
    using DocumentFormat.OpenXml.Wordprocessing;

    using Syrira.Adapter.CentralWcfConnector.Clients;
    using Syrira.Corpus.Common.UserCategories;
    using Syrira.Model.OnDemandLearning;

    using Xunit;

    public class CategoryImportTests : IDisposable
    {
        private readonly CentralServiceFixture mCentral = new CentralServiceFixture();

        public void Dispose()
        {
            mCentral.Dispose();
        }

        private string Write(string relativePath, string text, int daysAgo = 0)
        {
            var path = Path.Combine(mCentral.Root, "drop", relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            File.SetLastWriteTime(path, DateTime.Now.AddDays(-daysAgo));
            return path;
        }

        private static string Detect(List<string> words)
        {
            return AdapterPeripheralsWcfClient.Instance.Services_DetectDominatingLanguage(words.ToArray());
        }

        private ImportState Scan(ImportConfiguration configuration)
        {
            ImportState result = null;
            var done = new ManualResetEvent(false);
            ImportContentMainService.Instance.AsyncScanItems(new List<string> { Path.Combine(mCentral.Root, "drop") }, configuration, Detect, s => { }, s => { result = s; done.Set(); });
            Assert.True(done.WaitOne(20000));
            return result;
        }

        [Fact]
        public void DroppedFolderIsScannedAndImportedAsACategoryThatCorpusCommonReadsBack()
        {
            using (var document = WordprocessingDocument.Create(Write("a.docx", ""), WordprocessingDocumentType.Document))
            {
                document.AddMainDocumentPart().Document = new Document(new Body(new Paragraph(new Run(new Text("The cat and"))), new Paragraph(new Run(new Text("the dog.")))));
            }
            Write(@"sub/b.txt", "\u05E9\u05DC\u05D5\u05DD \u05E2\u05D5\u05DC\u05DD");
            Write("notes.log", "the and of");
            var state = Scan(new ImportConfiguration { EnabledExtensions = new Dictionary<string, bool> { { "txt", true }, { "DOCX", true }, { "log", false } }, IncludeSubDirectories = true });
            Assert.Equal(2, state.UniqueExploredFiles.Count);
            Assert.Contains("dog", state.UniqueWordsSet);

            string path = null;
            var done = new ManualResetEvent(false);
            var user = Guid.NewGuid();
            ImportContentMainService.Instance.AsyncImportAsCategory(state, user, "My Pets", CustomCategoryType.Vocabulary, Detect, (i, n) => { }, p => { path = p; done.Set(); });
            Assert.True(done.WaitOne(20000));

            var category = CustomCategory.Load(path);
            Assert.Equal("My Pets", category.CustomCategoryName);
            Assert.Equal(user, category.CreatingUserGuid);
            var entries = category.ExtractPerLanguageEntries();
            Assert.Equal(5u, category.PerLanguageEntriesMetadata["eng"]);
            Assert.Equal("\u05E9\u05DC\u05D5\u05DD", entries["heb"].Words[0].C);
        }

        [Fact]
        public void ScanSkipsOlderSameNamedFilesFilesOutsideTheTimeFrameAndFilesWithoutALanguage()
        {
            var newest = Write("a.txt", "the cat");
            Write(@"sub/a.txt", "the dog", 5);
            Write("old.txt", "the cow", 40);
            Write("x.txt", "zzz qqq");
            var state = Scan(new ImportConfiguration { IncludeSubDirectories = true, ShouldConsiderTimeFrame = true, TimeFrameInDaysAgo = 30, SkipDuplicationOrOlderVersionsOfTheSameFile = true });
            Assert.Equal(new[] { newest }, state.UniqueExploredFiles);
        }
    }
}
