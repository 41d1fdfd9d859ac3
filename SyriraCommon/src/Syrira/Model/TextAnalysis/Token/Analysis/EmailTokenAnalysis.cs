namespace Syrira.Model.TextAnalysis.Token.Analysis
{
    public static class EmailTokenAnalysis
    {
        #region Public Methods and Operators

        /// <summary>
        /// One spelling per recipient: no "SMTP:" prefix, no angle brackets or quotes, no spaces, lower case.
        /// </summary>
        public static string NormalizeRecipientAddress(string address)
        {
            if (string.IsNullOrEmpty(address))
            {
                return string.Empty;
            }

            var a = address.Trim();
            if (a.StartsWith("smtp:", System.StringComparison.OrdinalIgnoreCase))
            {
                a = a.Substring(5);
            }

            int open = a.LastIndexOf('<');
            int close = a.LastIndexOf('>');
            if (open >= 0 && close > open)
            {
                a = a.Substring(open + 1, close - open - 1);
            }

            return a.Trim().Trim('"', '\'').Replace(" ", string.Empty).ToLowerInvariant();
        }

        #endregion
    }
}
