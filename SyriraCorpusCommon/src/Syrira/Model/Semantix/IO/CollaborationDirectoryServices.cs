/*
 * Builds the folder and file paths of a collaboration area that exists twice with the same layout:
 * once under a local base directory and once under a network path. The shared layout is Config,
 * License, Plexus/Feed/<language>/<kind>, Plexus/Output, Statistix/Feed, Statistix/Output and
 * SharedCategories, with file names taken from CollaborationFilenameServices. Everything goes
 * through the single Instance. Initialize must set NetworkPath before any Network_ method is used,
 * or those paths start from null. Some builders pass directories through EnsureDirectory and
 * others only compose the string, so callers of the second kind must create the folders
 * themselves.
 */
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using Syrira.Corpus.Common;

namespace Syrira.Model.Semantix.IO
{
    public class CollaborationDirectoryServices
    {
        /// <summary>
        /// The constructor is private, so this field is the only instance. volatile makes a
        /// reassignment visible across threads.
        /// </summary>
        public static volatile
            CollaborationDirectoryServices Instance =
                   new CollaborationDirectoryServices();

        string m_networkPath;

        /// <summary>
        /// Only this token is public. The others can be used only from inside this class.
        /// </summary>
        public const string Token_Config = "Config";
        const string Token_Plexus = "Plexus";
        const string Token_Statistix = "Statistix";
        const string Token_Feed = "Feed";
        const string Token_Output = "Output";
        const string Token_License = "License";
        const string Token_SharedCategories = "SharedCategories";

        CollaborationDirectoryServices()
        {
        }

        public void Initialize(string networkPath)
        {
            // This can be called again to point at another network path; later calls return paths
            // under the new value.
            NetworkPath = networkPath;
        }

        public string NetworkPath
        {
            get { return m_networkPath; }
            private set { m_networkPath = value; }
        }

        public string LocalPath
        {
            // This is worked out again on each access rather than cached, so it follows whatever
            // the shared path helper returns at the time.
            get { return Syrira.Infra.CommonUtilities.SyriraPathExtensions.Collaboration_BaseDirectory(); }
        }

        public string Local_ConfigurationFullPath()
        {
            return Local_ConfigDirectory().AppendPath(CollaborationFilenameServices.ConfigFilename);
        }
        public string Network_Configuration_ReferenceOnly_FullPath()
        {
            return Network_ConfigDirectory().AppendPath(CollaborationFilenameServices.ConfigFilename);
        }

        public string Local_LicenseFullPath()
        {
            return LocalPath.AppendPath(Token_License).EnsureDirectory()
                                        .AppendPath(CollaborationFilenameServices.LicenseFilname);
        }
        /// <summary>
        /// By default only the path string is built. Pass true to have the License folder on the
        /// network ensured before returning.
        /// </summary>
        public string Network_LicenseFullPath(bool ensureLicenseFolder = false)
        {
            if (ensureLicenseFolder)
            {
                Syrira.Infra.CommonUtilities.SafeFileServices.Instance.EnsureDirectory(NetworkPath.AppendPath(Token_License));
            }

            return
                    NetworkPath.AppendPath(Token_License).
                                AppendPath(CollaborationFilenameServices.LicenseFilname);
        }

        string Local_ConfigDirectory()
        {
            return LocalPath.AppendPath(Token_Config).EnsureDirectory();
        }

        string Network_ConfigDirectory()
        {
            return NetworkPath.AppendPath(Token_Config).EnsureDirectory();
        }


        /// <summary>
        /// Unlike the SharedCategories and Config builders, this path is not passed through
        /// EnsureDirectory.
        /// </summary>
        public string Local_Plexus_OutputDirectory()
        {
            return LocalPath.AppendPath(Token_Plexus).AppendPath(Token_Output);
        }

        public string Local_SharedCategories_Directory()
        {
            return LocalPath.AppendPath(Token_SharedCategories).EnsureDirectory();
        }
        public string Network_SharedCategories_Directory()
        {
            string retval = NetworkPath.AppendPath(Token_SharedCategories);

            Syrira.Infra.CommonUtilities.SafeFileServices.Instance.EnsureDirectory(retval);

            return retval;
        }

        public string Local_Plexus_FeedDirectory(string language3Iso, PlexusDataKind plexusDataKind)
        {
            return Plexus_FeedDirectory(LocalPath, language3Iso, plexusDataKind);
        }
        public string Network_Plexus_FeedDirectory(string language3Iso, PlexusDataKind plexusDataKind)
        {
            return Plexus_FeedDirectory(NetworkPath, language3Iso, plexusDataKind);
        }

        /// <summary>
        /// Gives root/Plexus/Feed. The three-argument overload adds the language and the kind's
        /// short string below it.
        /// </summary>
        static string Plexus_FeedDirectory(string root)
        {
            return root
                .AppendPath(Token_Plexus)
                .AppendPath(Token_Feed);
        }

        static string Plexus_FeedDirectory(string root, string language3Iso, PlexusDataKind plexusDataKind)
        {
            return
                Plexus_FeedDirectory(root)
                    .AppendPath(language3Iso)
                    .AppendPath(plexusDataKind.SemantixKindShortString());
        }


        public string Local_Statistix_FeedDirectory()
        {
            return Statistix_FeedDirectory(LocalPath);
        }
        public string Network_Statistix_FeedDirectory()
        {
            return Statistix_FeedDirectory(NetworkPath);
        }

        /// <summary>
        /// Gives root/Statistix/Output, the sibling of the Statistix feed folder.
        /// </summary>
        public string Local_Statistix_OutputDirectory()
        {
            return StatistixRootFolder(LocalPath).AppendPath(Token_Output);
        }

        string StatistixRootFolder(string root)
        {
            return root.AppendPath(Token_Statistix);
        }

        string Statistix_FeedDirectory(string root)
        {
            return StatistixRootFolder(root).AppendPath(Token_Feed);
        }

        /// <summary>
        /// Only success matters: the config text is read and thrown away, and any exception, such
        /// as a missing path or an unreachable share, gives false. Reading goes through
        /// Network_ConfigDirectory, so EnsureDirectory runs on the network Config folder first.
        /// </summary>
        public bool IsNetworkPassingTheAvailabilitySanityTest()
        {
            bool retval;

            try
            {
                FileExtentions.ReadAllText(Network_Configuration_ReferenceOnly_FullPath());

                retval = true;
            }
            catch
            {
                retval = false;
            }

            return retval;
        }
    }
}
