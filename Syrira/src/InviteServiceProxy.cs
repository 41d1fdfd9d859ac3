using Syrira.Applications.ControlCenter3.Core.INVRef;
using Syrira.Infra.CommonExtensions;
using System;
using Syrira.Infra.CommonUtilities;
using System.ServiceModel;
using System.Configuration;
using System.Collections.Generic;

/// <summary>
/// Wraps the WCF client; every call goes through Execute, which builds a client when the flag is
/// false.
/// </summary>
internal class InviteServiceProxy
{
    internal static volatile InviteServiceProxy Instance = new InviteServiceProxy();

    /// <summary>
    /// False means a new client must be created before the next call.
    /// </summary>
    private bool _isWCFEndpointCreated = false;
    private INVServiceClient _webservice = null;

    private InviteServiceProxy() { }

    private static string serviceAddress = ConfigurationManager.AppSettings["INVServiceAddress"] ?? "https://syrira.io/INV/INVService";

    /// <summary>
    /// The service's address: the appSettings value INVServiceAddress, else the service's own; setting it makes the
    /// next call build a new client.
    /// </summary>
    internal static string ServiceAddress
    {
        get { return serviceAddress; }
        set { serviceAddress = value; Instance.IsWCFEndpointCreated = false; }
    }

    private bool IsWCFEndpointCreated
    {
        get { return _isWCFEndpointCreated; }
        set { _isWCFEndpointCreated = value; }
    }

    private INVServiceClient WebService
    {
        get { return _webservice; }
        set { _webservice = value; }
    }

    /// <summary>
    /// Call the remote service and attempt to verify if it works as expected.
    /// </summary>
    internal bool PingService()
    {
        return Execute(() => InvokeRemoteAPIReachability());
    }

    /// <summary>
    /// Consult the remote service to see if the user is eligible for the sender as given.
    /// </summary>
    internal bool CheckEligibility(INV_InviteSender sender)
    {
        return Execute(() => WebService.ControlCenter_IsInviteSystemEnabled(sender));
    }

    /// <summary>
    /// Send the array of strings to the backend in respect to the sender as given.
    /// </summary>
    internal bool SubmitInvites(INV_InviteSender sender, string[] emails)
    {
        return Execute(() => WebService.ControlCenter_SubmitInvitationRequest(sender, emails));
    }

    /// <summary>
    /// Try to activate the given invite code using the sender as given.
    /// </summary>
    internal bool ActivateCode(INV_InviteSender sender, string inviteCode)
    {
        return Execute(() => WebService.ControlCenter_ActivateInvite(sender, inviteCode));
    }

    /// <summary>
    /// Retrieve the remote records associated with all string that are inside the given emails array and return them in the form of (key -> value).
    /// </summary>
    internal Dictionary<string, SyriraInviteStatus> FetchInviteStatus(INV_InviteSender sender, string[] emails)
    {
        Dictionary<string, SyriraInviteStatus> remoteInviteStatus = null;
        // Returns null when the call fails, and otherwise whatever dictionary the service
        // returned, even an empty one.
        Execute(() => 
            {
                remoteInviteStatus = WebService.ControlCenter_GetInvitationsStatus(sender, emails);
                return remoteInviteStatus.SafeAny();
            }
        );
        return remoteInviteStatus;
    }

    /// <summary>
    /// Any exception from the command is swallowed and reported as false, and a new client is
    /// created at once for later calls.
    /// </summary>
    internal bool Execute(Func<bool> command)
    {
        CheckForNewWCFEndpoint();
        try
        {
            return command();
        }
        catch (Exception)
        {
            // Setting the flag to false makes the next check build and open a new client in place
            // of the failed one.
            IsWCFEndpointCreated = false;
            CheckForNewWCFEndpoint();
        }
        return false;
    }

    private void CheckForNewWCFEndpoint()
    {
        if (!IsWCFEndpointCreated)
        {
            // Uses a basic HTTP binding with transport security over HTTPS (none for a plain http address).
            var newAddress = new EndpointAddress(ServiceAddress);
            var newBinding = WcfServiceInstantiationExtensions.GetDefaultBasicHttpBinding(newAddress.Uri.Scheme == Uri.UriSchemeHttps ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None);
            WebService = new INVServiceClient(newBinding, newAddress);
            WebService.Open();
            IsWCFEndpointCreated = true;
        }
    }

    private bool InvokeRemoteAPIReachability()
    {
        return WebService.Hello();
    }

}
