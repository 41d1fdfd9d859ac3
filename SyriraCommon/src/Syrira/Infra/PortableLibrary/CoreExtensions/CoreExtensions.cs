namespace Syrira.Infra.PortableLibrary.CoreExtensions
{
    #region

    using System.Collections.Generic;
    using System.IO;

    using Syrira.Infra.CommonExtensions;

    #endregion

    // Most helpers here pass the call on to the same helper of Syrira.Infra.CommonExtensions, so both
    // namespaces behave alike; a file imports one of the two, as one helper name in both would be ambiguous.

    public static class CoreStringExtensions
    {
        #region Public Methods and Operators

        public static string SafeFormat(this string format, params object[] args)
        {
            return StringExtentions.SafeFormat(format, args);
        }

        public static bool IsNullOrEmpty(this string text)
        {
            return StringExtentions.IsNullOrEmpty(text);
        }

        public static bool WithStringContent(this string text)
        {
            return StringExtentions.WithStringContent(text);
        }

        public static string EmptyStringInCaseOfNull(this string text)
        {
            return StringExtentions.EmptyStringInCaseOfNull(text);
        }

        public static string SafeTrim(this string text)
        {
            return StringExtentions.SafeTrim(text);
        }

        public static bool IgnoreCaseEquals(this string text, string other)
        {
            return StringExtentions.IgnoreCaseEquals(text, other);
        }

        #endregion
    }

    public static class CoreCollectionExtensions
    {
        #region Public Methods and Operators

        public static bool IsNullOrEmpty<T>(this IEnumerable<T> source)
        {
            return CollectionExtensions.IsNullOrEmpty(source);
        }

        public static bool SafeAny<T>(this IEnumerable<T> source)
        {
            return CollectionExtensions.SafeAny(source);
        }

        public static int SafeCount<T>(this IEnumerable<T> source)
        {
            return CollectionExtensions.SafeCount(source);
        }

        public static TValue SafeGetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            return CollectionExtensions.SafeGetValue(dictionary, key);
        }

        /// <summary>
        /// Sets the value of the key, adding the key when missing; a later value for a key replaces the earlier one.
        /// </summary>
        public static void SafeAddKey<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            dictionary[key] = value;
        }

        #endregion
    }

    public static class CoreFileExtensions
    {
        #region Public Methods and Operators

        public static string AppendPath(this string directory, string part)
        {
            return FileExtentions.AppendPath(directory, part);
        }

        public static bool DirectoryExists(this string path)
        {
            return Directory.Exists(path);
        }

        public static void DeleteEntireDirectory(this string path)
        {
            FileExtentions.DeleteEntireDirectory(path);
        }

        #endregion
    }

    public static class CoreNumericExtensions
    {
        #region Public Methods and Operators

        public static double Percent(this int part, double total)
        {
            return NumericExtensions.Percent(part, total);
        }

        #endregion
    }
}
