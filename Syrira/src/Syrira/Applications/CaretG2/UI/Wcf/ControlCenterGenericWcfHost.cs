/*
 * Keeps a WCF ServiceHost for contract type T running and reopens it whenever it is not open. A
 * periodic Heartbeat checks the stored host and, unless shutdown was requested, calls
 * HostServiceUntilShutdown. That method builds a host through the subclass's
 * CreateAndConfigureHostInstance, opens it, logs its endpoints and then blocks on a shared
 * AutoResetEvent. Shutdown or a host fault sets the event, letting the using block dispose the
 * host. Because that call blocks, a Heartbeat that starts a host keeps its thread until the host
 * ends.
 */
using System;
using System.ServiceModel;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.Threading;
using Syrira.Applications.ControlCenter3.Core.Managers.Logging;
using System.ServiceModel.Description;
using System.Threading;

namespace Syrira.Applications.CaretG2.UI.Wcf
{
    public abstract class ControlCenterGenericWcfHost<T>
    {
        #region Private

        /// <summary>
        /// Shared by the blocking wait and Shutdown; once Shutdown has closed and disposed it, it
        /// cannot be waited on or set again.
        /// </summary>
        private readonly AutoResetEvent mAutoResetEvent = new AutoResetEvent(false);

        #endregion


        /// <summary>
        /// Set by Shutdown; once true, Heartbeat no longer starts new hosts.
        /// </summary>
        public bool ShutdownRequested
        {
            get;
            set;
        }

        protected abstract ServiceHost CreateAndConfigureHostInstance();

        private ServiceHost ServiceHost
        {
            get;
            set;
        }

        public ServiceHost CreateTcpMexServiceHost<I>(object instance, string bindingPrefix, int mexPort)
        {
            Uri baseAddress = new Uri("net.pipe://localhost/{0}".SafeFormat(
                bindingPrefix));
            Uri[] baseAdresses = new Uri[] { baseAddress };
            ServiceHost host = new ServiceHost(instance, baseAdresses);

            host.AddNamedPipeEndpoint<I>("");

            return host;
        }

        #region Heartbeat

        public void Heartbeat(SyriraThreadBase thread, long round)
        {
            if (!ShutdownRequested)
            {
                // Null means no host exists yet; any state other than Opened, such as Created,
                // Faulted or Closed, leads to a new host.
                if (ServiceHost == null || ServiceHost.State != CommunicationState.Opened)
                {
                    HostServiceUntilShutdown();
                }
            }
        }

        #endregion

        #region Start

        internal void HostServiceUntilShutdown()
        {
            try
            {
                ControlCenterLoggerExtensions.Info("WCF host on {0} starting".SafeFormat(typeof(T).Name));

                // The property keeps a reference that Heartbeat and Shutdown read, while the using
                // block disposes the host once the wait returns.
                using (var host = ServiceHost = CreateAndConfigureHostInstance())
                {
                    // A host that faults ends the wait too, so the next heartbeat opens a new one.
                    host.Faulted += (sender, e) => mAutoResetEvent.Set();
                    ServiceHost.Open();

                    foreach (var endpoint in ServiceHost.Description.Endpoints)
                    {
                        ControlCenterLoggerExtensions.Info("Opened {0} endpoint: {1}, {2}".SafeFormat(typeof(T).Name, endpoint.Name.EmptyStringInCaseOfNull(), endpoint.Address));
                    }

                    ControlCenterLoggerExtensions.Info("WCF host on {0} opened".SafeFormat(typeof(T).Name));

                    // Blocks with no timeout; Shutdown or a fault of the host sets the event,
                    // releasing it and closing the host.
                    mAutoResetEvent.WaitOne(-1);
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                // Failures while creating or opening the host are only logged; the next heartbeat
                // tries again if the host is not open.
                ControlCenterLoggerExtensions.Error("WCF host on {0} encountered an exception {1}".SafeFormat(typeof(T).Name, ex.Message));
            }
        }

        #endregion

        #region Shutdown

        /// <summary>
        /// The flag is set first so that a heartbeat running during shutdown does not start a new
        /// host; the event is then set to release the blocked host thread. A second call throws on
        /// the disposed event inside the try, and the catch swallows it.
        /// </summary>
        public void Shutdown()
        {
            try
            {
                ShutdownRequested = true;

                mAutoResetEvent.Set();
                mAutoResetEvent.Close();
                mAutoResetEvent.Dispose();

                if (ServiceHost != null && ServiceHost.State == CommunicationState.Opened)
                {
                    ServiceHost.Abort();
                }
            }
            catch
            {
            }
        }

        #endregion
    }
}
