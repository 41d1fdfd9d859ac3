// Stands in for Module1, the string table that an obfuscator adds to the Syrira assembly
// (002_Syrira/src calls Module1.hp/hq/hr/hs/ht<string>(id) for log formats, header names, the
// licence key's format strings, the activation service's endpoint and similar strings). The table
// itself is not in the repository, so this stand-in holds no strings and decodes nothing: every
// call hands back the id itself as text.

using System.Globalization;

public static class Module1
{
    public static T hp<T>(uint id)
    {
        return IdAsText<T>(id);
    }

    public static T hq<T>(uint id)
    {
        return IdAsText<T>(id);
    }

    public static T hr<T>(uint id)
    {
        return IdAsText<T>(id);
    }

    public static T hs<T>(uint id)
    {
        return IdAsText<T>(id);
    }

    public static T ht<T>(uint id)
    {
        return IdAsText<T>(id);
    }

    private static T IdAsText<T>(uint id)
    {
        return (T)(object)id.ToString(CultureInfo.InvariantCulture);
    }
}
