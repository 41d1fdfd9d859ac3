// Stand-in for System.Runtime.InteropServices.TypeIdentifierAttribute as 001's linked Office Core
// copies (MsoEnums.cs, Font2.cs) use it. Those copies were made for "Embed Interop Types", where the
// attribute marks a local copy of a type from office.dll. Here this assembly is the one that holds
// Microsoft.Office.Core, so the attribute in this namespace (found before the imported framework
// one) keeps the copies ordinary types: the framework attribute would make the compiler hide them
// from every referencing project (CS1748).
using System;

namespace Microsoft.Office.Core
{
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Enum)]
    internal sealed class TypeIdentifierAttribute : Attribute
    {
        public TypeIdentifierAttribute()
        {
        }

        public TypeIdentifierAttribute(string scope, string identifier)
        {
        }
    }
}
