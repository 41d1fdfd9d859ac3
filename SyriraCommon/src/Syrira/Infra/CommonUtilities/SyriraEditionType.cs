namespace Syrira.Infra.CommonUtilities
{
    /// <summary>
    /// The product edition. The numbers are those the installer reads from the burn variable
    /// SyriraEditionID and the master configuration stores (3 = Business); keep them.
    /// </summary>
    public enum SyriraEditionType : byte
    {
        Unknown = 0,
        Free = 1,
        Professional = 2,
        Business = 3,
        Universal = 4,
        Trial = 5,
        Business_Cloud = 6,
        TrialLicense = 7,
        ControlCenter3 = 8
    }
}
