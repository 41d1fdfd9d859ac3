namespace Syrira.Model.ExperienceDataTypes.Generation3.Experience
{
    #region

    using System;

    #endregion

    /// <summary>
    /// Header of an experience report: whose it is and which payload its JSON holds.
    /// </summary>
    public class Experience_Metadata
    {
        #region Public Properties

        public Guid UserGuid { get; set; }

        public int ExperienceContentTypeID { get; set; }

        #endregion
    }
}
