namespace Syrira.Infra.CommonExtensions
{
    #region

    using System.Web.Script.Serialization;

    #endregion

    /// <summary>
    /// JSON through the .NET Framework's own serializer, independent of any JSON package.
    /// </summary>
    public static class JsonIndependentExtensions
    {
        #region Public Methods and Operators

        public static string NET_JsonSerialize(this object obj)
        {
            return new JavaScriptSerializer { MaxJsonLength = int.MaxValue }.Serialize(obj);
        }

        #endregion
    }
}
