namespace Syrira.Tests.CorpusCommon
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Win32;
    using Syrira.Corpus.Common;
    using Syrira.Corpus.Common.UserCategories;
    using Xunit;

    public class CustomCategoryTests
    {
        static Dictionary<string, CustomCategoryLanguageEntry> Entries()
        {
            return new Dictionary<string, CustomCategoryLanguageEntry>
            {
                { "eng", new CustomCategoryLanguageEntry { Words = new List<W> { new W { C = "cat", F = 3 }, new W { C = "dog", F = 2 } } } },
                { "fra", new CustomCategoryLanguageEntry { Sequences = new List<S> { new S { C = new[] { "bon", "jour" }, F = 4 } } } }
            };
        }

        [Fact]
        public void Category_SavedToPersonalFolderReadsBack()
        {
            using (var t = new TempDir())
            using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Syrira"))
            {
                key.SetValue("SyriraDatadir", t.Root);
                try
                {
                    foreach (var name in new[] { " My/Pets ", "Work" })
                    {
                        var category = new CustomCategory { CustomCategoryName = name, CustomCategoryType = CustomCategoryType.Vocabulary, CreatedDateTime = new DateTime(2026, 12, 1) };
                        category.SavePerLanguageEntries(Entries());
                        Assert.NotNull(category.SaveToDisk());
                    }

                    Assert.True(CustomCategoryDirectoryServices.Instance.IsCategoryExists("mypets"));
                    var read = CustomCategoryDirectoryServices.Instance.ReadSelectedPersonalCategories(new List<string> { "MYPETS.lkcat", "Work.lkcat" });

                    Assert.Equal(new[] { "My/Pets", "Work" }, read.Select(c => c.CustomCategoryName.Trim()).OrderBy(n => n));
                    var entries = read[0].ExtractPerLanguageEntries();
                    Assert.Equal("dog", entries["eng"].ExportWords()[1].WordString);
                    Assert.Equal(new[] { "bon", "jour" }, entries["fra"].ExportSequences()[0].Words);
                    Assert.Equal(1u, read[0].PerLanguageEntriesMetadata["fra"]);
                }
                finally
                {
                    key.DeleteValue("SyriraDatadir");
                    if (key.ValueCount == 0 && key.SubKeyCount == 0)
                        Registry.LocalMachine.DeleteSubKey(@"SOFTWARE\Syrira", false);
                }
            }
        }

        [Fact]
        public void Category_ClearedHoldsNoEntries()
        {
            var category = new CustomCategory();
            category.SavePerLanguageEntries(Entries());
            Assert.False(category.IsEmptyCategory());

            category.SavePerLanguageEntries(new Dictionary<string, CustomCategoryLanguageEntry>());

            Assert.True(category.IsEmptyCategory());
            Assert.Null(category.ExtractPerLanguageEntries());
        }

        [Fact]
        public void CategoryFilename_KeepsLettersDigitsSpacesAndHyphens()
        {
            Assert.Equal("My Pets-2", "  My: Pets-2?! ".EnsureCategoryValidFilename());
        }
    }
}
