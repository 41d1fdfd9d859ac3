namespace Syrira.Infra.CommonExtensions
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Linq;

    #endregion

    public static class CollectionExtensions
    {
        #region Public Methods and Operators

        public static bool SafeAny<T>(this IEnumerable<T> source)
        {
            return source != null && source.Any();
        }

        public static bool IsNullOrEmpty<T>(this IEnumerable<T> source)
        {
            return !source.SafeAny();
        }

        public static int SafeCount<T>(this IEnumerable<T> source)
        {
            return source == null ? 0 : source.Count();
        }

        public static List<TOut> SafeConvertAll<TIn, TOut>(this IEnumerable<TIn> source, Func<TIn, TOut> converter)
        {
            return source == null ? new List<TOut>() : source.Select(converter).ToList();
        }

        public static List<T> SafeToList<T>(this IEnumerable<T> source)
        {
            return source == null ? new List<T>() : source.ToList();
        }

        public static IEnumerable<T> SafeTake<T>(this IEnumerable<T> source, int count)
        {
            return source == null ? Enumerable.Empty<T>() : source.Take(count);
        }

        public static string JoinByString<T>(this IEnumerable<T> source, string separator)
        {
            return source == null ? string.Empty : string.Join(separator, source);
        }

        public static TValue SafeGetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            TValue value;
            if (dictionary == null || key == null || !dictionary.TryGetValue(key, out value)) return default(TValue);
            return value;
        }

        /// <summary>
        /// One item per distinct value of the property, the first item of each value kept.
        /// </summary>
        public static List<T> DistinctProperty<T, TKey>(this IEnumerable<T> source, Func<T, TKey> property)
        {
            return source == null ? new List<T>() : source.GroupBy(property).Select(g => g.First()).ToList();
        }

        /// <summary>
        /// Same as <see cref="DistinctProperty{T,TKey}"/>.
        /// </summary>
        public static List<T> DistinctSubset<T, TKey>(this IEnumerable<T> source, Func<T, TKey> property)
        {
            return source.DistinctProperty(property);
        }

        public static List<T> ToOneItemList<T>(this T item)
        {
            return new List<T> { item };
        }

        public static void IfNotNullDo<T>(this T obj, Action<T> action) where T : class
        {
            if (obj != null) action(obj);
        }

        #endregion
    }
}
