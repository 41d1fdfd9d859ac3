namespace Syrira.Tests.CorpusCommon
{
    using System;
    using System.IO;

    /// <summary>
    /// A temp folder of the test's own, removed with its content.
    /// </summary>
    internal sealed class TempDir : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "syr003-" + Guid.NewGuid().ToString("N"));

        public TempDir()
        {
            Directory.CreateDirectory(Root);
        }

        public string Dir(string name)
        {
            return Directory.CreateDirectory(Path.Combine(Root, name)).FullName;
        }

        public string File(string name)
        {
            return Path.Combine(Root, name);
        }

        public void Dispose()
        {
            try { Directory.Delete(Root, true); } catch { }
        }
    }
}
