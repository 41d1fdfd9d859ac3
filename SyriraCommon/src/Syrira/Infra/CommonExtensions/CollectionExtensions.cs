namespace Syrira.Infra.CommonExtensions
{
    #region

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

        #endregion
    }
}
