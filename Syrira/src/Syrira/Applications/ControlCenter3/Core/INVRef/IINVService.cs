namespace Syrira.Applications.ControlCenter3.Core.INVRef {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="INVRef.IINVService")]
    public interface IINVService {
        
        [System.ServiceModel.OperationContractAttribute()]
        bool Hello();
        
        [System.ServiceModel.OperationContractAttribute()]
        bool ControlCenter_IsInviteSystemEnabled(Syrira.Applications.ControlCenter3.Core.INVRef.INV_InviteSender sender);
        
        [System.ServiceModel.OperationContractAttribute()]
        bool ControlCenter_SubmitInvitationRequest(Syrira.Applications.ControlCenter3.Core.INVRef.INV_InviteSender sender, string[] emails);
        
        [System.ServiceModel.OperationContractAttribute()]
        System.Collections.Generic.Dictionary<string, Syrira.Infra.CommonUtilities.SyriraInviteStatus> ControlCenter_GetInvitationsStatus(Syrira.Applications.ControlCenter3.Core.INVRef.INV_InviteSender sender, string[] userEmails);
        
        [System.ServiceModel.OperationContractAttribute()]
        bool ControlCenter_ActivateInvite(Syrira.Applications.ControlCenter3.Core.INVRef.INV_InviteSender inviteReceiverAsSender, string inviteCode);
    }
}
