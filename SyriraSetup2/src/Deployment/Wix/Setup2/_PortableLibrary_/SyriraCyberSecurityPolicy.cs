/*
 * Adds an edition-and-brand upload check as an extension on SyriraEditionType; both return paths
 * give false, so every edition and brand gets false.
 */
using Syrira.Deployment.Wix.Setup2.Bootstrapper.Components;
using Syrira.Infra.CommonUtilities;

namespace Syrira.Deployment.Wix.Setup2._PortableLibrary_
{
    public static class SyriraCyberSecurityPolicy
    {
        public static bool UploadStream_Allow_NumericalBasedSubmission(this SyriraEditionType edition, SyriraBrandType brand)
        {
            if (edition != SyriraEditionType.Business)
                return false;

            return false;
        }
    }
}
