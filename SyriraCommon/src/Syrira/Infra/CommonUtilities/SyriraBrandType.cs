namespace Syrira.Infra.CommonUtilities
{
    /// <summary>
    /// The brand an install runs under, as read from the burn variable SyriraBrandID and the master
    /// configuration. BRAND_NONE and Default both mean brandless.
    /// </summary>
    public enum SyriraBrandType
    {
        BRAND_NONE = 0,
        Default = BRAND_NONE,
        Syrira = 1
    }
}
