/*
 * Names the kinds a keyword can be abstracted to, each fitting in one byte, with None as zero.
 */
using System;

namespace Syrira.Corpus.Common.Abstraction
{
    /// <summary>
    /// Represents the type of an abstracted word.
    /// </summary>
    public enum AbstractedWordType : byte
    {
        None = 0,
        Capital = 1,
        /// <summary>
        /// Later members count up from Capital implicitly, so Attraction is 2 and NumericRange is
        /// 31; inserting one mid-list renumbers every member after it.
        /// </summary>
        Attraction,
        Company,
        Institution,
        Language,
        Country,
        HistoricEvent,
        CountryAdjective,
        DayOfWeek,
        JobTitle,
        NewsNetwork,
        Month,
        Person,
        TimeDescriptor,
        City,
        State,
        Year,
        DecadeReference,
        OneDigit,
        TwoDigit,
        ThreeDigit,
        LargeNumber,
        Money,
        Percentage,
        Date,
        Time,
        Quantifier,
        Fraction,
        Holyday,
        YearsRange,
        NumericRange
    }
}
