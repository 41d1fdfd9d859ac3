namespace Syrira.Corpus.Common.UserCategories
{
    /// <summary>
    /// Describes the type of a custom category.
    /// </summary>
    public enum CustomCategoryType
    {
        /// <summary>
        /// Vocabulary - specific.
        /// </summary>
        Vocabulary = 0x1,
        /// <summary>
        /// Trending - specific.
        /// </summary>
        Trending = 0x2,
        /// <summary>
        /// Comprehensive - can contain trending and vocabulary.
        /// </summary>
        Comprehensive = 0x3
    }
}
