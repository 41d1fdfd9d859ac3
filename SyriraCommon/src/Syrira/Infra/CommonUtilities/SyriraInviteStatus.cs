namespace Syrira.Infra.CommonUtilities
{
    /// <summary>
    /// The state of an invite sent to an e-mail address.
    /// </summary>
    public enum SyriraInviteStatus
    {
        PENDING,
        Accepted
    }
}
