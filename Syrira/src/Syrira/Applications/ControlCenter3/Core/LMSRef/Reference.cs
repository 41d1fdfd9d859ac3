namespace Syrira.Applications.ControlCenter3.Core.LMSRef {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="LMS_Activation", Namespace="http://schemas.datacontract.org/2004/07/Syrira.Cloud.ExperienceActivationProc" +
        "essing")]
    [System.SerializableAttribute()]
    public partial class LMS_Activation : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime FirstActivationDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsLicenseActivatedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsLicenseBlockedByAdminField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsPerpetualLicenseField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime LastActivationUpdateDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime LicenseEndDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LicenseIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime LicenseIssuedDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double SyriraBuildNumberField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte SyriraEditionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double SyriraVersionNumberField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MachineIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int NumberOfUpdatesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PC_CPU_ModelField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte PC_DesktopMachineTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PC_OfficeProductNumberField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PC_UserLanguages3IsoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PC_VideoProcessorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PC_WindowsBuildNumberField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime FirstActivationDate {
            get {
                return this.FirstActivationDateField;
            }
            set {
                if ((this.FirstActivationDateField.Equals(value) != true)) {
                    this.FirstActivationDateField = value;
                    this.RaisePropertyChanged("FirstActivationDate");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsLicenseActivated {
            get {
                return this.IsLicenseActivatedField;
            }
            set {
                if ((this.IsLicenseActivatedField.Equals(value) != true)) {
                    this.IsLicenseActivatedField = value;
                    this.RaisePropertyChanged("IsLicenseActivated");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsLicenseBlockedByAdmin {
            get {
                return this.IsLicenseBlockedByAdminField;
            }
            set {
                if ((this.IsLicenseBlockedByAdminField.Equals(value) != true)) {
                    this.IsLicenseBlockedByAdminField = value;
                    this.RaisePropertyChanged("IsLicenseBlockedByAdmin");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsPerpetualLicense {
            get {
                return this.IsPerpetualLicenseField;
            }
            set {
                if ((this.IsPerpetualLicenseField.Equals(value) != true)) {
                    this.IsPerpetualLicenseField = value;
                    this.RaisePropertyChanged("IsPerpetualLicense");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastActivationUpdateDate {
            get {
                return this.LastActivationUpdateDateField;
            }
            set {
                if ((this.LastActivationUpdateDateField.Equals(value) != true)) {
                    this.LastActivationUpdateDateField = value;
                    this.RaisePropertyChanged("LastActivationUpdateDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LicenseEndDate {
            get {
                return this.LicenseEndDateField;
            }
            set {
                if ((this.LicenseEndDateField.Equals(value) != true)) {
                    this.LicenseEndDateField = value;
                    this.RaisePropertyChanged("LicenseEndDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LicenseID {
            get {
                return this.LicenseIDField;
            }
            set {
                if ((object.ReferenceEquals(this.LicenseIDField, value) != true)) {
                    this.LicenseIDField = value;
                    this.RaisePropertyChanged("LicenseID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LicenseIssuedDate {
            get {
                return this.LicenseIssuedDateField;
            }
            set {
                if ((this.LicenseIssuedDateField.Equals(value) != true)) {
                    this.LicenseIssuedDateField = value;
                    this.RaisePropertyChanged("LicenseIssuedDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double SyriraBuildNumber {
            get {
                return this.SyriraBuildNumberField;
            }
            set {
                if ((this.SyriraBuildNumberField.Equals(value) != true)) {
                    this.SyriraBuildNumberField = value;
                    this.RaisePropertyChanged("SyriraBuildNumber");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte SyriraEdition {
            get {
                return this.SyriraEditionField;
            }
            set {
                if ((this.SyriraEditionField.Equals(value) != true)) {
                    this.SyriraEditionField = value;
                    this.RaisePropertyChanged("SyriraEdition");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double SyriraVersionNumber {
            get {
                return this.SyriraVersionNumberField;
            }
            set {
                if ((this.SyriraVersionNumberField.Equals(value) != true)) {
                    this.SyriraVersionNumberField = value;
                    this.RaisePropertyChanged("SyriraVersionNumber");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MachineID {
            get {
                return this.MachineIDField;
            }
            set {
                if ((object.ReferenceEquals(this.MachineIDField, value) != true)) {
                    this.MachineIDField = value;
                    this.RaisePropertyChanged("MachineID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int NumberOfUpdates {
            get {
                return this.NumberOfUpdatesField;
            }
            set {
                if ((this.NumberOfUpdatesField.Equals(value) != true)) {
                    this.NumberOfUpdatesField = value;
                    this.RaisePropertyChanged("NumberOfUpdates");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PC_CPU_Model {
            get {
                return this.PC_CPU_ModelField;
            }
            set {
                if ((object.ReferenceEquals(this.PC_CPU_ModelField, value) != true)) {
                    this.PC_CPU_ModelField = value;
                    this.RaisePropertyChanged("PC_CPU_Model");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte PC_DesktopMachineType {
            get {
                return this.PC_DesktopMachineTypeField;
            }
            set {
                if ((this.PC_DesktopMachineTypeField.Equals(value) != true)) {
                    this.PC_DesktopMachineTypeField = value;
                    this.RaisePropertyChanged("PC_DesktopMachineType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PC_OfficeProductNumber {
            get {
                return this.PC_OfficeProductNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.PC_OfficeProductNumberField, value) != true)) {
                    this.PC_OfficeProductNumberField = value;
                    this.RaisePropertyChanged("PC_OfficeProductNumber");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PC_UserLanguages3Iso {
            get {
                return this.PC_UserLanguages3IsoField;
            }
            set {
                if ((object.ReferenceEquals(this.PC_UserLanguages3IsoField, value) != true)) {
                    this.PC_UserLanguages3IsoField = value;
                    this.RaisePropertyChanged("PC_UserLanguages3Iso");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PC_VideoProcessor {
            get {
                return this.PC_VideoProcessorField;
            }
            set {
                if ((object.ReferenceEquals(this.PC_VideoProcessorField, value) != true)) {
                    this.PC_VideoProcessorField = value;
                    this.RaisePropertyChanged("PC_VideoProcessor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PC_WindowsBuildNumber {
            get {
                return this.PC_WindowsBuildNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.PC_WindowsBuildNumberField, value) != true)) {
                    this.PC_WindowsBuildNumberField = value;
                    this.RaisePropertyChanged("PC_WindowsBuildNumber");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class ExperienceActivationServiceClient : System.ServiceModel.ClientBase<IExperienceActivationService>, IExperienceActivationService {
        
        public ExperienceActivationServiceClient() {
        }
        
        public ExperienceActivationServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ExperienceActivationServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ExperienceActivationServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ExperienceActivationServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public bool Hello() {
            return base.Channel.Hello();
        }
        
        public bool IsLicenseBlacklisted(string licenseID) {
            return base.Channel.IsLicenseBlacklisted(licenseID);
        }
        
        public bool CanMachineBeActivatedWithLicenseID(string machineID, string licenseID) {
            return base.Channel.CanMachineBeActivatedWithLicenseID(machineID, licenseID);
        }
        
        public bool ActivateSyrira(LMS_Activation r) {
            return base.Channel.ActivateSyrira(r);
        }
        
        public bool RemoveActivationFromMachine(string machineID, string licenseID) {
            return base.Channel.RemoveActivationFromMachine(machineID, licenseID);
        }
    }
}
