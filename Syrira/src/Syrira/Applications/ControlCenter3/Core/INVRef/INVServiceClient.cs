namespace Syrira.Applications.ControlCenter3.Core.INVRef {
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class INVServiceClient : System.ServiceModel.ClientBase<Syrira.Applications.ControlCenter3.Core.INVRef.IINVService>, Syrira.Applications.ControlCenter3.Core.INVRef.IINVService {
        
        public INVServiceClient() {
        }
        
        public INVServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public INVServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public INVServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public INVServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public bool Hello() {
            return base.Channel.Hello();
        }
        
        public bool ControlCenter_IsInviteSystemEnabled(Syrira.Applications.ControlCenter3.Core.INVRef.INV_InviteSender sender) {
            return base.Channel.ControlCenter_IsInviteSystemEnabled(sender);
        }
        
        public bool ControlCenter_SubmitInvitationRequest(Syrira.Applications.ControlCenter3.Core.INVRef.INV_InviteSender sender, string[] emails) {
            return base.Channel.ControlCenter_SubmitInvitationRequest(sender, emails);
        }
        
        public System.Collections.Generic.Dictionary<string, Syrira.Infra.CommonUtilities.SyriraInviteStatus> ControlCenter_GetInvitationsStatus(Syrira.Applications.ControlCenter3.Core.INVRef.INV_InviteSender sender, string[] userEmails) {
            return base.Channel.ControlCenter_GetInvitationsStatus(sender, userEmails);
        }
        
        public bool ControlCenter_ActivateInvite(Syrira.Applications.ControlCenter3.Core.INVRef.INV_InviteSender inviteReceiverAsSender, string inviteCode) {
            return base.Channel.ControlCenter_ActivateInvite(inviteReceiverAsSender, inviteCode);
        }
    }
}
