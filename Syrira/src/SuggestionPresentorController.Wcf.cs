/*
 * Exposes the SuggestionPresentorController singleton as a WCF service over TCP with metadata
 * exchange, built through the generic control-center host base class.
 */
using Syrira.Adapter.CentralWcfConnector;
using Syrira.Applications.CaretG2.UI.Wcf;
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service;
using System.ServiceModel;

[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
internal class SuggestionPresentorWcfHost : ControlCenterGenericWcfHost<SuggestionPresentorController>
{
  protected override ServiceHost CreateAndConfigureHostInstance()
  {
    // Hands over the existing controller instance, bound to the localhost TCP address from
    // resources on port 8698.
    return this.CreateTcpMexServiceHost<ISuggestionPresentorController>(SuggestionPresentorController.Instance, Resx.GetLocalhostTCPAddress(), 8698);
  }
}
