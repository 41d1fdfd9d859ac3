namespace Syrira.Applications.ControlCenter3.Core.INVRef {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="INV_InviteSender")]
    public partial class INV_InviteSender : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Sender_SenderID { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Sender_EmailAddress { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Sender_FullName { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Sender_MachineID { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Sender_ActivatedLicenseID { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Sender_DaysSinceFirstInstallation { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Sender_InstallationDate { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte Sender_DesktopMachineType { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Sender_KeystrokesPredictedSyrira { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Sender_TimeSavedUsingSyriraInSeconds { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte Sender_SyriraEdition { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double Sender_SyriraVersionNumber { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Sender_NumberOfMonitors { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Sender_OfficeProductNumber { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Sender_OfficeVersion { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Sender_WindowsBuildNumber { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Sender_WindowsVersion { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Sender_CPU_Model { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Sender_VideoProcessor { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Sender_IsRunningFromVM { get; set; }
    }
}
