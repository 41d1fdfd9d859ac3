using System.Globalization;

/// <summary>
/// The product's hidden strings and resources: each call names an entry by its id. Their table is not among the
/// files, so nothing is decoded here: every method hands back the id itself as text.
/// </summary>
internal static class Module1
{
    #region

    internal static T hp<T>(uint id)
    {
        return IdAsText<T>(id);
    }

    internal static T hq<T>(uint id)
    {
        return IdAsText<T>(id);
    }

    internal static T hr<T>(uint id)
    {
        return IdAsText<T>(id);
    }

    internal static T hs<T>(uint id)
    {
        return IdAsText<T>(id);
    }

    internal static T ht<T>(uint id)
    {
        return IdAsText<T>(id);
    }

    private static T IdAsText<T>(uint id)
    {
        return (T)(object)id.ToString(CultureInfo.InvariantCulture);
    }

    #endregion
}
