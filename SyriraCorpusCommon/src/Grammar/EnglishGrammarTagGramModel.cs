/*
 * Holds an English grammar model as plain data: a repository of word lists grouped by word class,
 * and lists of tag grams. None of the classes has logic, a constructor body or an initializer, so
 * every property stays null until a caller or a deserializer assigns it.
 */
using System.Collections.Generic;

namespace Syrira.Corpus.Common.Grammar
{
    public class EnglishGrammarTagGramModel
    {
        #region Data Members


        #endregion

        #region Constructors


        #endregion

        #region Public Members
        /// <summary>
        /// Repostory and TagGrams are separate objects, so code reading this model must check each
        /// for null before use.
        /// </summary>
        public EnglishGrammarModel_Repostory Repostory { get; set; }
        public EnglishGrammarModel_TagGrams TagGrams { get; set; }

        #endregion
    }

    public class EnglishGrammarModel_Repostory
    {
        #region Data Members


        #endregion

        #region Constructors


        #endregion

        #region Public Members

        public List<string> Adjectives { get; set; }
        public List<string> Adjectives_Comparative { get; set; }
        public List<string> Adverbs { get; set; }
        public List<string> Conjunctions { get; set; }
        public List<string> Determiners { get; set; }
        public List<string> NounForms { get; set; }
        public List<string> Prepositions { get; set; }
        public List<string> Pronouns { get; set; }
        public List<string> VerbForms { get; set; }
        public List<string> VerbSpecial { get; set; }

        #endregion
    }

    public class EnglishGrammarModel_TagGrams
    {
        #region Data Members


        #endregion

        #region Constructors


        #endregion

        #region Public Members

        /// <summary>
        /// Each gram is held as one string, and nothing here fixes how the tags inside it are
        /// joined.
        /// </summary>
        public List<string> TwoTagGrams { get; set; }
        public List<string> ThreeTagGrams { get; set; }
        public List<string> FourTagGrams { get; set; }
        public List<string> FourGenGrams { get; set; }

        #endregion
    }

}
