/*
 * Deserializes a JSON string into either a file-type-to-flag dictionary or a list of category
 * names, returning null rather than throwing when deserialization fails, so callers must check for
 * null.
 */
using System.Collections.Generic;
using Syrira.Infra.CommonExtensions;

namespace Syrira.Corpus.Common.UserCategories
{
    public static class CustomCategoriesJsonExtensions
    {
        public static Dictionary<string, bool> SafeSelectedFileTypeList(this string json)
        {
            Dictionary<string, bool> ret = null;
            try
            {
                ret = json.JsonDeserialize<Dictionary<string, bool>>();
            }
            catch {}
            return ret;
        }

        public static List<string> SafeSelectedCategoryList(this string json)
        {
            List<string> ret = null;
            try
            {
                ret = json.JsonDeserialize<List<string>>();
            }
            catch{}
            return ret;
        }
    }
}
