#pragma warning disable 1591

namespace MelneTra {

    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://MelneTra")]
    public class StatusMsg : object, System.Runtime.Serialization.IExtensibleDataObject {

        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private string senderField;

        private StateIndicator stateField;

        private string msgField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string sender
        {
            get
            {
                return this.senderField;
            }
            set
            {
                this.senderField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public StateIndicator state
        {
            get
            {
                return this.stateField;
            }
            set
            {
                this.stateField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string msg
        {
            get
            {
                return this.msgField;
            }
            set
            {
                this.msgField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    public enum StateIndicator
    {

        None = 1,

        Info = 2,

        Idle = 3,

        Running = 4,

        Alarm = 5,
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.ServiceModel.ServiceContractAttribute(Namespace = "http://MelneTra", ConfigurationName = "IModuleStatusSvc")]
public interface IModuleStatusSvc
{

    [System.ServiceModel.OperationContractAttribute(IsOneWay = true, Action = "http://MelneTra/IModuleStatusSvc/ProcessMessage")]
    void ProcessMessage(MelneTra.StatusMsg msg);
}


[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
public class ModuleStatusSvcClient : System.ServiceModel.ClientBase<IModuleStatusSvc>, IModuleStatusSvc  {
    
    public ModuleStatusSvcClient() {
    }
    
    public ModuleStatusSvcClient(string endpointConfigurationName) : 
            base(endpointConfigurationName) {
    }
    
    public ModuleStatusSvcClient(string endpointConfigurationName, string remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) {
    }
    
    public ModuleStatusSvcClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) {
    }
    
    public ModuleStatusSvcClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(binding, remoteAddress) {
    }

    public void ProcessMessage(MelneTra.StatusMsg msg)
    {
        base.Channel.ProcessMessage(msg);
    }
}
#pragma warning restore 1591
