/*
 * Describes a user-defined category with a name, type, creator, creation time and per-language
 * entries, and persists it through packet read and write helpers. Entries are kept twice: as a
 * JSON string of the full per-language entries, and as a per-language count map that
 * IsEmptyCategory reads without decoding the JSON. SavePerLanguageEntries rewrites both together,
 * and ExtractPerLanguageEntries decodes the JSON on demand. SaveToDisk gets a path derived from
 * the category name from a shared directory service and returns it only when the write reports
 * success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrira.Corpus.Common.LKCompression;
using Syrira.Infra.CommonExtensions;

namespace Syrira.Corpus.Common.UserCategories
{
    public class CustomCategory
    {

        private string _customCategoryName;
        private CustomCategoryType _customCategoryType;
        private Guid _creatingUserGuid;
        private Dictionary<string, uint> _perLanguageEntriesMetadata; //Key: language3Iso, Value: entries count
        /// <summary>
        /// Serialized Dictionary&lt;string, CustomCategoryLanguageEntry&gt; written by
        /// SavePerLanguageEntries; null after it is given no entries.
        /// </summary>
        private string _perLanguageEntriesJson;

        private DateTime _createdDateTime;

        public string CustomCategoryName
        {
            get { return _customCategoryName; }
            set { _customCategoryName = value; }
        }

        public CustomCategoryType CustomCategoryType
        {
            get { return _customCategoryType; }
            set { _customCategoryType = value; }
        }

        public Guid CreatingUserGuid
        {
            get { return _creatingUserGuid; }
            set { _creatingUserGuid = value; }
        }

        public Dictionary<string, uint> PerLanguageEntriesMetadata //Key: language3Iso, Value: entries count
        {
            get { return _perLanguageEntriesMetadata; }
            set { _perLanguageEntriesMetadata = value; }
        }

        /// <summary>
        /// True whenever the given user differs from the creator.
        /// </summary>
        public bool IsSharedCategory(Guid currentUserGuid)
        {
            return currentUserGuid != CreatingUserGuid;
        }

        public string PerLanguageEntriesJson
        {
            get { return _perLanguageEntriesJson; }
            set { _perLanguageEntriesJson = value; }
        }

        public DateTime CreatedDateTime
        {
            get { return _createdDateTime; }
            set { _createdDateTime = value; }
        }

        public static CustomCategory Load(string sourcePath)
        {
            return sourcePath.ReadCustomCategoryPacket();
        }

        /// <summary>
        /// Returns null when SaveCustomCategoryPacket reports failure, otherwise the path written
        /// to.
        /// </summary>
        public string SaveToDisk()
        {
            var saveToPath = CustomCategoryDirectoryServices.Instance.GenerateCategoryFilePath(CustomCategoryName);
            
            if (this.SaveCustomCategoryPacket(saveToPath))
                return saveToPath;

            return null;
        }

        /// <summary>
        /// Empty when there is no metadata or every language count is 0, e.g. {"eng":0,"fra":0}
        /// gives true; only the count map is checked.
        /// </summary>
        public bool IsEmptyCategory()
        {
            if (PerLanguageEntriesMetadata.IsNullOrEmpty())
                return true;

            return PerLanguageEntriesMetadata.All(e => e.Value == 0);
        }

        /// <summary>
        /// Returns null both when there is no JSON and when deserialization throws, so callers
        /// cannot tell these apart.
        /// </summary>
        public Dictionary<string, CustomCategoryLanguageEntry> ExtractPerLanguageEntries()
        {
            if (PerLanguageEntriesJson.IsNullOrEmpty())
                return null;

            try
            {
                return PerLanguageEntriesJson.JsonDeserialize<Dictionary<string, CustomCategoryLanguageEntry>>();
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// Each language's count is its word count plus its sequence count, e.g. 5 words and 2
        /// sequences store 7; the map is rebuilt from scratch, so languages absent from the
        /// argument are dropped.
        /// </summary>
        public void SavePerLanguageEntries(Dictionary<string, CustomCategoryLanguageEntry> perLanguageEntries)
        {
            // Metadata and entries are reset here, so IsEmptyCategory returns true afterwards.
            if (perLanguageEntries.IsNullOrEmpty())
            {
                PerLanguageEntriesMetadata = new Dictionary<string, uint>();
                PerLanguageEntriesJson = null;
                return;
            }

            PerLanguageEntriesMetadata = new Dictionary<string, uint>();

            foreach (var entry in perLanguageEntries)
            {
                PerLanguageEntriesMetadata.Add(entry.Key, (uint)(entry.Value.Words.SafeCount() + entry.Value.Sequences.SafeCount()));
            }

            PerLanguageEntriesJson = perLanguageEntries.JsonSerialize();
        }

        /// <summary>
        /// Vocabulary is shown as "Common", and any value not listed yields "Unknown".
        /// </summary>
        public string FriendlyCategoryType()
        {
            switch (CustomCategoryType)
            {
                case CustomCategoryType.Comprehensive:
                    return "Comprehensive";

                case CustomCategoryType.Vocabulary:
                    return "Common";

                case CustomCategoryType.Trending:
                    return "Trending";
                    
                default:
                    return "Unknown";
            }
        }

    }
}
