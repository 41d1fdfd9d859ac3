/*
 * Turns a string into a filename-friendly token and back. EncryptFilename reverses the characters,
 * Base64-encodes their UTF-8 bytes and swaps '+', '=' and '/' for substitute characters, and
 * DecryptFilename undoes these steps in the opposite order. For example, "ab" becomes "ba", then
 * "YmE=", then "YmE" followed by the substitute for '='.
 */
using System;
using System.Linq;
using System.Text;

namespace Syrira.Corpus.Common.LKCompression
{
	public static class FilenameEncryptionExtensions
	{
		/// <summary>
		/// When called on a string, this overload is chosen over LINQ's Reverse, so the two methods
		/// below get a string back.
		/// </summary>
		public static string Reverse(this string filename)
		{
			return new string(filename.ToCharArray().Reverse().ToArray());
		}

		public static string EncryptFilename(this string source)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(source.Reverse())).SafeToBase64Filename();
		}

		public static string DecryptFilename(this string encryptedFilename)
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(encryptedFilename.SafeFromBase64Filename())).Reverse();
		}

		public static string SafeToBase64Filename(this string filename)
		{
			if (filename.Contains("+"))
			{
				filename = filename.Replace("+", "⨭");
			}
			if (filename.Contains("="))
			{
				filename = filename.Replace("=", "⩭");
			}
			if (filename.Contains("/"))
			{
				filename = filename.Replace("/", "➔");
			}
			return filename;
		}

		public static string SafeFromBase64Filename(this string filename)
		{
			if (filename.Contains("⨭"))
			{
				filename = filename.Replace("⨭", "+");
			}
			if (filename.Contains("⩭"))
			{
				filename = filename.Replace("⩭", "=");
			}
			if (filename.Contains("➔"))
			{
				filename = filename.Replace("➔", "/");
			}
			return filename;
		}
	}
}
