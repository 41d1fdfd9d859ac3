namespace Syrira.Infra.CommonUtilities.Metadata
{
    /// <summary>
    /// The kind of computer, from its chassis type; sent as a byte.
    /// </summary>
    public enum DesktopMachineType : byte
    {
        Unknown = 0,
        Desktop = 1,
        Laptop = 2,
        Tablet = 3,
        Server = 4
    }
}
