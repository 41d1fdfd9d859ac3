namespace Syrira.Infra.CommonExtensions
{
    #region

    using Newtonsoft.Json;

    #endregion

    /// <summary>
    /// JSON through Newtonsoft.Json, which also reads back dictionaries keyed by Guid or DateTime.
    /// </summary>
    public static class JsonExtensions
    {
        #region Public Methods and Operators

        public static string JsonSerialize<T>(this T obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static T JsonDeserialize<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        #endregion
    }
}
