// Stands in for Module1, the string table that an obfuscator adds to the Syrira assembly
// (002_Syrira/src calls Module1.hp/hq/hr/hs/ht<string>(id) for log formats, header names and
// similar strings). The table itself is not in the repository, so this stand-in holds no strings
// and decodes nothing: every call returns default(T), which is null for a string.

public static class Module1
{
    public static T hp<T>(uint id)
    {
        return default(T);
    }

    public static T hq<T>(uint id)
    {
        return default(T);
    }

    public static T hr<T>(uint id)
    {
        return default(T);
    }

    public static T hs<T>(uint id)
    {
        return default(T);
    }

    public static T ht<T>(uint id)
    {
        return default(T);
    }
}
