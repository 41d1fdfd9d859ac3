/*
 * Derives license IDs from keys or GUIDs, and probes internet access by fetching and parsing an
 * update-service response through a web client with a custom timeout.
 */
namespace Syrira.Model.ExperienceModel.LAM.Manager
{
    using System;
    using System.Net;

    using Syrira.Infra.CommonExtensions;
    using Syrira.Applications.ControlCenter3.Core.LMSRef;
    using Syrira.Infra.CommonUtilities.Metadata;
    using Syrira.Applications.ControlCenter3.Core.Utilities;
    using Syrira.Data.ConfigurationDB.CustomMade;

    public static class LAM_Extensions 
    {
        public static string ToLicenseID(this string key)
        {
            try
            {
                // The ID is built from three parts: the last seven characters of the key with
                // dashes removed, then "LMS", then the absolute value of ComputeHash run on the
                // original key with its dashes. Any exception, such as Replace on a null key, is
                // swallowed and yields null.
                string licenseID = key.Replace("-", "").SafeLastXLetters(7) + "LMS" + Math.Abs(StringExtensions.ComputeHash(key));

                return licenseID;
            }

            catch { }

            return null;
        }

        /// <summary>
        /// GUID-based IDs use the default hyphenated string form, lowercased.
        /// </summary>
        public static string ToLicenseID(this Guid licenseGuid)
        {
            return licenseGuid.ToString().ToLower();
        }

        /// <summary>
        /// Reports a connection only if the update-service URL returns non-empty content that
        /// deserializes to an entry with a non-empty installer URL. Any failure, including a
        /// timeout, returns false.
        /// </summary>
        internal static bool IsInternetConnectionAvailable()
        {
            try
            {
                using (LicenseWebClient client = new LicenseWebClient())
                {
                    // The value is in milliseconds, and GetWebRequest applies it to both the
                    // request timeout and the read/write timeout.
                    client.Timeout = 10000;
                    string url = LMS_Globals.SYRIRA_LAST_UPDATE_SERVICE_URL;
                    string result = client.DownloadString(url);

                    if (result.WithStringContent())
                    {
                        SyriraApplicationVersionEntry entry = result.JsonDeserialize<SyriraApplicationVersionEntry>();

                        if (entry != null && entry.X64InstallerUrl.WithStringContent())
                            return true;
                    }
                }
            }
            catch { }

            return false;
        }

        private class LicenseWebClient : WebClient
        {
            private int timeout;

            public int Timeout
            {
                get
                {
                    return this.timeout;
                }
                set
                {
                    this.timeout = value;
                }
            }

            /// <summary>
            /// Copies Timeout onto each request. The cast to HttpWebRequest assumes an HTTP or
            /// HTTPS address.
            /// </summary>
            protected override WebRequest GetWebRequest(Uri address)
            {
                WebRequest request = base.GetWebRequest(address);
                request.Timeout = this.Timeout;
                ((HttpWebRequest)request).ReadWriteTimeout = this.Timeout;
                return request;
            }
        }
    }
}
