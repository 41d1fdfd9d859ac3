namespace Syrira.Infra.CommonExtensions
{
    #region

    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;

    #endregion

    public static class StringExtentions
    {
        #region Public Methods and Operators

        /// <summary>
        /// string.Format that never throws: a bad format or bad arguments give the format back as is.
        /// </summary>
        public static string SafeFormat(this string format, params object[] args)
        {
            try
            {
                return string.Format(format, args);
            }
            catch
            {
                return format;
            }
        }

        public static bool IsNullOrEmpty(this string text)
        {
            return string.IsNullOrEmpty(text);
        }

        public static bool WithStringContent(this string text)
        {
            return !string.IsNullOrWhiteSpace(text);
        }

        public static string EmptyStringInCaseOfNull(this string text)
        {
            return text ?? string.Empty;
        }

        public static int SafeLength(this string text)
        {
            return text == null ? 0 : text.Length;
        }

        public static string SafeTrim(this string text)
        {
            return text == null ? string.Empty : text.Trim();
        }

        public static bool IgnoreCaseEquals(this string text, string other)
        {
            return string.Equals(text, other, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 0 when the text is not a whole number.
        /// </summary>
        public static int ParseToInteger(this string text)
        {
            int value;
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        public static string SafeSubstring(this string text, int startIndex)
        {
            if (text == null || startIndex >= text.Length) return string.Empty;
            return text.Substring(Math.Max(0, startIndex));
        }

        public static string SafeSubstring(this string text, int startIndex, int length)
        {
            var rest = text.SafeSubstring(startIndex);
            return length < rest.Length ? rest.Substring(0, Math.Max(0, length)) : rest;
        }

        public static string SafeFirstXLetters(this string text, int count)
        {
            return text.SafeSubstring(0, count);
        }

        public static string SafeLastXLetters(this string text, int count)
        {
            if (text == null) return string.Empty;
            return count >= text.Length ? text : text.Substring(text.Length - Math.Max(0, count));
        }

        public static string SafeFirstXLines(this string text, int count)
        {
            if (text == null) return string.Empty;
            var lines = text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            return lines.Length <= count ? text : string.Join(Environment.NewLine, lines.Take(Math.Max(0, count)));
        }

        /// <summary>
        /// A hash that is the same in every run and process (FNV-1a over the characters); 0 for null.
        /// </summary>
        public static int ToDeterministicHash(this string text)
        {
            if (text == null) return 0;
            unchecked
            {
                var hash = (int)2166136261;
                foreach (var c in text)
                {
                    hash = (hash ^ c) * 16777619;
                }
                return hash;
            }
        }

        /// <summary>
        /// The English name of the language of a three-letter ISO 639 code, or the code itself when unknown.
        /// </summary>
        public static string ConvertToFullNamedLanguage(this string language3Iso)
        {
            var culture = NeutralCultureOf(language3Iso);
            return culture == null ? language3Iso : culture.EnglishName;
        }

        /// <summary>
        /// The English name of the main country of a three-letter ISO 639 language code, or empty when unknown.
        /// </summary>
        public static string IdentifiedCountry(this string language3Iso)
        {
            try
            {
                var culture = NeutralCultureOf(language3Iso);
                return culture == null ? string.Empty : new RegionInfo(CultureInfo.CreateSpecificCulture(culture.Name).Name).EnglishName;
            }
            catch (ArgumentException)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// AES with a key made from the given text; the output is base 64 and is read back by <see cref="Decrypt"/>.
        /// </summary>
        public static string Encrypt(this string plainText, string key)
        {
            using (var aes = CreateAes(key))
            {
                aes.GenerateIV();
                using (var output = new MemoryStream())
                {
                    output.Write(aes.IV, 0, aes.IV.Length);
                    using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        var bytes = Encoding.UTF8.GetBytes(plainText ?? string.Empty);
                        crypto.Write(bytes, 0, bytes.Length);
                    }
                    return Convert.ToBase64String(output.ToArray());
                }
            }
        }

        public static string Decrypt(this string cipherText, string key)
        {
            var bytes = Convert.FromBase64String(cipherText);
            using (var aes = CreateAes(key))
            {
                var iv = new byte[aes.BlockSize / 8];
                Array.Copy(bytes, iv, iv.Length);
                aes.IV = iv;
                using (var decryptor = aes.CreateDecryptor())
                {
                    var plain = decryptor.TransformFinalBlock(bytes, iv.Length, bytes.Length - iv.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }

        #endregion

        #region Methods

        private static CultureInfo NeutralCultureOf(string language3Iso)
        {
            if (string.IsNullOrEmpty(language3Iso)) return null;
            return CultureInfo.GetCultures(CultureTypes.NeutralCultures)
                .FirstOrDefault(c => c.ThreeLetterISOLanguageName.IgnoreCaseEquals(language3Iso) && c.Name.Length > 0);
        }

        private static Aes CreateAes(string key)
        {
            var aes = Aes.Create();
            using (var sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key ?? string.Empty));
            }
            return aes;
        }

        #endregion
    }
}
