/*
 * Holds startup settings as plain properties: privacy-policy consent, sound assistance, accepting
 * predictions with Enter, manager-account status and selected category names.
 */
using System.Collections.Generic;
using Syrira.Applications.ControlCenter3.Core.Managers.FileSystem;

namespace Syrira.Applications.ControlCenter2.Startup
{
    public class ControlCenterInitConfig
    {
        public bool AgreeToPrivacyPolicy { get; set; }
        /// <summary>
        /// SelectedCategories has no initializer and stays null until it is assigned.
        /// </summary>
        public bool ActivateSoundAssistance { get; set; } = false;
        public bool AcceptPredictionsUsingEnterKey { get; set; }
        public bool IsManagerAccount { get; set; }
        public List<string> SelectedCategories { get; set; }
    }
}
