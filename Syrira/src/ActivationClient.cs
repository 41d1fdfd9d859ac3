/*
 * Wraps a WCF activation service client in one shared instance and routes every service call
 * through Execute. Execute opens the channel lazily, runs the call and returns its result. Any
 * exception from the call is caught: the connection flag is cleared, a new client is built at once
 * and false is returned, so callers cannot tell a refusal from a failure.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

using Syrira.Infra.CommonExtensions;
using Syrira.Applications.ControlCenter3.Core.LMSRef;

internal sealed class ActivationClient
{
    #region

    /// <summary>
    /// Cleared by Execute after a failed call, so the next EnsureConnected builds a new client
    /// instead of reusing the failed one.
    /// </summary>
    private bool isConnected = false;
    private ExperienceActivationServiceClient client;

    private ActivationClient()
    {
    }

    #endregion

    #region

    private bool IsConnected
    {
        get { return this.isConnected; }
        set { this.isConnected = value; }
    }

    private ExperienceActivationServiceClient Client
    {
        get { return this.client; }
        set { this.client = value; }
    }

    #endregion

    #region

    /// <summary>
    /// Created when the type loads; the private constructor leaves this as the only instance.
    /// </summary>
    internal static volatile ActivationClient Instance = new ActivationClient();

    internal bool Ping()
    {
        return this.Execute(() => this.Hello());
    }

    internal bool CanActivateMachine(string licenseId, string machineId)
    {
        return this.Execute(() => this.Client.CanMachineBeActivatedWithLicenseID(licenseId, machineId));
    }

    internal bool IsBlacklisted(string licenseId)
    {
        return this.Execute(() => this.Client.IsLicenseBlacklisted(licenseId));
    }

    internal bool ActivateLicense(LMS_Activation activation)
    {
        return this.Execute(() => this.Client.ActivateSyrira(activation));
    }

    internal bool RemoveActivation(string licenseId, string machineId)
    {
        return this.Execute(() => this.Client.RemoveActivationFromMachine(licenseId, machineId));
    }

    /// <summary>
    /// The failed call is not retried: the reconnect in the catch only prepares the next call. If
    /// the reconnect itself throws, that exception escapes to the caller, as does one thrown by the
    /// EnsureConnected call before the try.
    /// </summary>
    internal bool Execute(Func<bool> action)
    {
        this.EnsureConnected();
        try
        {
            return action();
        }
        catch (Exception)
        {
            this.IsConnected = false;
            this.EnsureConnected();
        }
        return false;
    }

    private void EnsureConnected()
    {
        if (!this.IsConnected)
        {
            // Transport security on a basic HTTP binding means WCF expects an HTTPS endpoint.
            var binding = WcfServiceInstantiationExtensions.GetDefaultBasicHttpBinding(BasicHttpSecurityMode.Transport);
            var endpoint = new EndpointAddress(Module1.hr<string>(1433853727u));
            this.Client = new ExperienceActivationServiceClient(binding, endpoint);
            this.Client.Open();
            // Set only after Open succeeds, so a throw from Open leaves the flag false and the
            // next call tries again.
            this.IsConnected = true;
        }
    }

    private bool Hello()
    {
        return this.Client.Hello();
    }

    #endregion
}
