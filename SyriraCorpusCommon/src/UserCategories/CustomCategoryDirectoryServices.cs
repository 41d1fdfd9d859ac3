/*
 * Names, lists and reads custom category files with the lkcat extension through one shared
 * instance. Personal categories sit under a per-user base directory and shared ones under the
 * collaboration directory. Reading matches the selected filenames case-insensitively against the
 * files found, parses each match, and drops files that fail to parse or hold no content.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syrira.Corpus.Common.LKCompression;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using Syrira.Model.Semantix.IO;

namespace Syrira.Corpus.Common.UserCategories
{
	public class CustomCategoryDirectoryServices
	{
		public static volatile CustomCategoryDirectoryServices Instance = new CustomCategoryDirectoryServices();

		public const string Token_CategoryFileExtension = "lkcat";

		private CustomCategoryDirectoryServices()
		{
		}

		private string LocalPath
		{
			get { return SyriraPathExtensions.PersonalCustomCategories_BaseDirectory(); }
		}

		public string PersonalCategoriesBaseDirectory()
		{
			return LocalPath.EnsureDirectory();
		}

		/// <summary>
		/// For example, "  My Cat! " is trimmed and stripped to "My Cat", then becomes "My
		/// Cat.lkcat" under the personal base directory.
		/// </summary>
		public string GenerateCategoryFilePath(string rawUserCategoryName)
		{
			var validFileName = GenerateValidFilenameForCategory(rawUserCategoryName);
			return PersonalCategoriesBaseDirectory().AppendPath(validFileName);
		}

		private string GenerateValidFilenameForCategory(string filename)
		{
			var trim = filename.Trim();
			var valid = trim.EnsureCategoryValidFilename();
			return "{0}.{1}".SafeFormat(valid, Token_CategoryFileExtension);
		}

		public List<FileInfo> Local_ListAllPersonalCategories()
		{
			return SafeFileServices.Instance.ListFiles(PersonalCategoriesBaseDirectory(), Token_CategoryFileExtension);
		}


		public List<FileInfo> Local_ListAllSharedCategories()
		{
			return SafeFileServices.Instance.ListFiles(CollaborationDirectoryServices.Instance.Local_SharedCategories_Directory(), Token_CategoryFileExtension);
		}

		/// <summary>
		/// Only personal categories are searched, comparing categoryFilename case-insensitively
		/// with each file path after FromFilenameOnlyToFilenameWithoutExtension.
		/// </summary>
		public bool IsCategoryExists(string categoryFilename)
		{
			var listAllPersonalCategories = Local_ListAllPersonalCategories();
			if (listAllPersonalCategories.IsNullOrEmpty())
			{
				return false;
			}

			foreach (var item in listAllPersonalCategories)
			{
				if (item.FullName.FromFilenameOnlyToFilenameWithoutExtension().IgnoreCaseEquals(categoryFilename))
				{
					return true;
				}
			}

			return false;
		}

		public List<CustomCategory> ReadSelectedPersonalCategories(List<string> listOfPersonalFilenames)
		{
			var listAllPersonalCategories = Local_ListAllPersonalCategories();
			if (listAllPersonalCategories.IsNullOrEmpty())
			{
				return null;
			}
			return ReadSelectedCategories(listAllPersonalCategories, listOfPersonalFilenames);
		}

		public List<CustomCategory> ReadSelectedSharedCategories(List<string> listOfSharedFilenames)
		{
			var listAllSharedCategories = Local_ListAllSharedCategories();
			if (listAllSharedCategories.IsNullOrEmpty())
			{
				return null;
			}
			return ReadSelectedCategories(listAllSharedCategories, listOfSharedFilenames);
		}


		/// <summary>
		/// Returns null when no files exist, nothing is selected or nothing matches. A non-null
		/// result can still be empty if every matched file is skipped.
		/// </summary>
		private List<CustomCategory> ReadSelectedCategories(List<FileInfo> listAllCategories, List<string> listOfSelectedFilenames)
		{
			if (listAllCategories.IsNullOrEmpty())
			{
				return null;
			}

			if (listOfSelectedFilenames.IsNullOrEmpty())
			{
				return null;
			}

			// Matching uses FileInfo.Name, which includes the extension, so callers pass names
			// such as "work.lkcat"; lowercasing both sides lets "Work.LKCAT" match.
			var hashSet = new HashSet<string>(listOfSelectedFilenames.SafeConvertAll(e => e.ToLower()));
			var listOfSelectedFiles = listAllCategories.Where(e => hashSet.Contains(e.Name.ToLower())).SafeToList();
			if (listOfSelectedFiles.IsNullOrEmpty())
			{
				return null;
			}

			var result = new List<CustomCategory>();
			foreach (var item in listOfSelectedFiles)
			{
				var category = item.FullName.ReadCustomCategoryPacket();
				if (category == null)
				{
					continue;
				}

				if (category.IsEmptyCategory())
				{
					continue;
				}

				result.Add(category);
			}
			return result;
		}
	}
}
