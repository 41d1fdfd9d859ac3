namespace Syrira.Infra.CommonUtilities
{
    #region

    using System.Collections.Generic;

    #endregion

    public static class NameValueConfigHelper
    {
        #region Public Methods and Operators

        /// <summary>
        /// Splits "name=value" at the first '=' into the name and the value; a line without '=' gives
        /// the whole line as the name and an empty value.
        /// </summary>
        public static KeyValuePair<string, string> SplitNameValueConfigLine(string line)
        {
            var at = line.IndexOf('=');
            if (at < 0)
            {
                return new KeyValuePair<string, string>(line, string.Empty);
            }

            return new KeyValuePair<string, string>(line.Substring(0, at), line.Substring(at + 1));
        }

        #endregion
    }
}
