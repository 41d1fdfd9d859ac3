using Syrira.Infra.CommonExtensions;

#if NET4
using Syrira.Corpus.Common.DataTypes;
#endif

namespace Syrira.Corpus.Common
{
    public enum PlexusDataKind
    {
        Factual,
        Communicational,
        Words
    }

    public enum ContentType
    {        
        LanguageTrending = 1,
        CategoryTrending,
        CategoryPreview
    }

    public enum CorpusVersion
    {
        Version2 = 2,
        Version3
    }
}
