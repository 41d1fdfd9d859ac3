/*
 * Describes a category by a friendly name, a core flag, an exclude-from-trending flag and a list
 * of core terms. Create fills all four at once. Matches compares two categories only by their term
 * lists, ignoring order, and ignores the name and both flags. ToString joins the fields into one
 * line for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrira.Infra.CommonExtensions;

namespace Syrira.Corpus.Common
{
    public class CategoryNewgen
    {
        bool m_dontTakeToLanguageTrending;
        string m_categoryFriendlyName;
        List<string> m_wikipediaEnglishCoreTerms;
        bool m_isCoreCategory;

        /// <summary>
        /// The term list is stored as given, not copied, so later changes to the caller's list show
        /// up in this category.
        /// </summary>
        public static CategoryNewgen
            Create(string categoryName, bool isCore, bool dontTakeToLanguageTrending, List<string> coreTerms)
        {
            return
                    new CategoryNewgen()
                    {
                        CategoryFriendlyName = categoryName,
                        IsCoreCategory = isCore,
                        DontTakeToLanguageTrending = dontTakeToLanguageTrending,
                        WikipediaEnglishCoreTerms = coreTerms
                    };
        }

        public bool DontTakeToLanguageTrending
        {
            get { return m_dontTakeToLanguageTrending; }
            set { m_dontTakeToLanguageTrending = value; }
        }

        public string CategoryFriendlyName
        {
            get { return m_categoryFriendlyName; }
            set { m_categoryFriendlyName = value; }
        }
        public List<string> WikipediaEnglishCoreTerms
        {
            get { return m_wikipediaEnglishCoreTerms; }
            set { m_wikipediaEnglishCoreTerms = value; }
        }

        public bool IsCoreCategory
        {
            get { return m_isCoreCategory; }
            set { m_isCoreCategory = value; }
        }

        public override string ToString()
        {
            // Example: name "A", core, terms x and y give "A -- IS_CORE -- x -- y". A non-core
            // category gets an empty middle part, so it reads "A --  -- x -- y".
            return
                "{0} -- {1} -- {2}"
                    .SafeFormat(
                        CategoryFriendlyName,
                        IsCoreCategory ? "IS_CORE" : "",
                        WikipediaEnglishCoreTerms.JoinByString(" -- "));
        }

        /// <summary>
        /// Both term lists must be non-null, since LINQ throws on a null source. Duplicates count.
        /// Example: [b, a] matches [a, b], but [a, a] does not match [a], because the counts
        /// differ.
        /// </summary>
        public bool Matches(CategoryNewgen category)
        {
            // Unified sort order

            var t1 =
                from lValue in WikipediaEnglishCoreTerms
                orderby lValue
                select lValue;

            var t2 =
                from rValue in category.WikipediaEnglishCoreTerms
                orderby rValue
                select rValue;

            var t1List = t1.ToList();
            var t2List = t2.ToList();

            // Lists of different length cannot match, and this check also keeps the index loop
            // below in range for both lists.
            if (t1List.Count != t2List.Count)
                return false;

            for (var i = 0; i < t1List.Count; i++)
            {
                if (t1List[i] != t2List[i])
                    return false;
            }

            return true;
        }

        /// <summary>
        /// This is just the flag inverted, so a new category, whose flag is false, is included.
        /// </summary>
        public bool ShouldIncludeInLanguageTrending()
        {
            return !DontTakeToLanguageTrending;
        }
    }
};
