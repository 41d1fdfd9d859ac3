using System.Collections.Generic;

namespace Syrira.Deployment.Wix.Setup2.Controllers.Uninstall
{
    /// <summary>
    /// What the user told the uninstall screen: the checked reasons, another reason and an e-mail.
    /// </summary>
    public class UninstallDetails
    {
        public List<string> CheckedReasons { get; set; }

        public string OtherReason { get; set; }

        public string EmailForSupport { get; set; }
    }
}
