namespace Syrira.Applications.ControlCenter3.Core.LMSRef {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="LMSRef.IExperienceActivationService")]
    public interface IExperienceActivationService {
        
        [System.ServiceModel.OperationContractAttribute()]
        bool Hello();
        
        [System.ServiceModel.OperationContractAttribute()]
        bool IsLicenseBlacklisted(string licenseID);
        
        [System.ServiceModel.OperationContractAttribute()]
        bool CanMachineBeActivatedWithLicenseID(string machineID, string licenseID);
        
        [System.ServiceModel.OperationContractAttribute()]
        bool ActivateSyrira(Syrira.Applications.ControlCenter3.Core.LMSRef.LMS_Activation r);
        
        [System.ServiceModel.OperationContractAttribute()]
        bool RemoveActivationFromMachine(string machineID, string licenseID);
    }
}
