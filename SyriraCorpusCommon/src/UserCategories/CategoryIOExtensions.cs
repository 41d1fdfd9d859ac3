/*
 * Trims a category name and keeps only its letters, digits, spaces and hyphens; null or empty
 * input is returned unchanged.
 */
using System.Linq;
using Syrira.Infra.CommonExtensions;

namespace Syrira.Corpus.Common.UserCategories
{
	public static class CategoryIOExtensions
	{
		public static string EnsureCategoryValidFilename(this string s)
		{
			if (s.IsNullOrEmpty())
			{
				return s;
			}
			return new string(s.Trim().Where(e => (e == ' ') || (e == '-') || char.IsLetterOrDigit(e)).ToArray());
		}
	}
}
