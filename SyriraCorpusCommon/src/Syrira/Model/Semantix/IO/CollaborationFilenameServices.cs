/*
 * Builds the file names used in the collaboration folders. Plexus and Statistix feed files share
 * one pattern, the lowercased user GUID plus FeedFileExtension, so only their directory tells them
 * apart. Output files are named by language and kind, or by a fixed Statistix prefix. Instance is
 * the only instance because the constructor is private. The three name fields are public,
 * non-readonly statics, so a change to any of them changes every name built afterwards.
 */
using Syrira.Infra.CommonExtensions;
using Syrira.Corpus.Common;
using System;

namespace Syrira.Model.Semantix.IO
{
    public class CollaborationFilenameServices
    {
        public static volatile
            CollaborationFilenameServices Instance =
                   new CollaborationFilenameServices();

        /// <summary>
        /// Used by all four name builders, feed and output alike, so changing it renames every
        /// generated file.
        /// </summary>
        public static string FeedFileExtension =
            ".lflog";

        public static string LicenseFilname =
            "license.zip";

        public static string ConfigFilename =
            "config.xml";


        CollaborationFilenameServices()
        {
        }

        public string PlexusFeed_FilenameWithExtension(Guid userGuid)
        {
            return PlexusFeed_FilenameWithExtension(userGuid.ToString());
        }

        public string PlexusFeed_FilenameWithExtension(string userGuid)
        {
            // Example: lowercased GUID + ".lflog", the name the feed loaders parse back.
            return "{0}{1}".SafeFormat(userGuid.ToLower(), FeedFileExtension);
        }

        public string StatistixFeed_FilenameWithExtension(Guid userGuid)
        {
            return StatistixFeed_FilenameWithExtension(userGuid.ToString());
        }

        public string StatistixFeed_FilenameWithExtension(string userGuid)
        {
            // Same format as the Plexus feed name. Lowercasing keeps the name in line with the
            // lowercase GUID that the feed loaders parse back.
            return "{0}{1}".SafeFormat(userGuid.ToLower(), FeedFileExtension);
        }


        public string PlexusOutput_FilenameWithExtension(string language3Iso, PlexusDataKind plexusDataKind)
        {
            // Example: language "lang" and a kind whose short string is "k" give "lang-k.lflog".
            return "{0}-{1}{2}".SafeFormat(language3Iso, plexusDataKind.SemantixKindShortString(), FeedFileExtension);
        }

        public string StatistixOutput_FilenameWithExtension()
        {
            // With the default extension this gives "Statistix_.lflog"; the extension is placed
            // right after the underscore.
            return "Statistix_{0}".SafeFormat(FeedFileExtension);
        }
    }
}
