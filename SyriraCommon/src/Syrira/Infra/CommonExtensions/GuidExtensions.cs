namespace Syrira.Infra.CommonExtensions
{
    #region

    using System;

    #endregion

    public static class GuidExtensions
    {
        #region Public Methods and Operators

        public static bool IsGuidNullOrEmpty(this Guid guid)
        {
            return guid == Guid.Empty;
        }

        public static bool IsGuidNullOrEmpty(this Guid? guid)
        {
            return guid == null || guid.Value == Guid.Empty;
        }

        #endregion
    }
}
