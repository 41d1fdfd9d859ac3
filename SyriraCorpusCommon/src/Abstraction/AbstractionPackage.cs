using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrira.Corpus.Common.Abstraction
{
    /// <summary>
    /// Represents an abstraction package, eg the truth.
    /// </summary>
    public class AbstractionPackage
    {
        /// <summary>
        /// Dictionary containing complex abstractions.
        /// </summary>
        public Dictionary<string, string> WordMappers { get; set; }
        /// <summary>
        /// Dictionary containing atomic abstraction (KeyValuePairs derived from KeyWord-Type).
        /// </summary>
        public Dictionary<string, AbstractedWordType> Abstractors { get; set; }
    }
}
