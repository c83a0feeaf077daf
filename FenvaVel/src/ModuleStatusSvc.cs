using System;
using System.ServiceModel;
using System.Runtime.Serialization;

[ServiceContract(Namespace = "http://MelneTra", ConfigurationName = "IModuleStatusSvc")]
[System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "3.0.0.0")]
public interface IModuleStatusSvc
{
    [OperationContract(IsOneWay = true, Action = "http://MelneTra/IModuleStatusSvc/ProcessMessage")]
    void ProcessMessage(MelneTra.StatusMsg msg);
}

[System.Diagnostics.DebuggerStepThrough]
[System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "3.0.0.0")]
public class ModuleStatusSvcClient : ClientBase<IModuleStatusSvc>, IModuleStatusSvc
{
    public ModuleStatusSvcClient()
    {
    }

    public ModuleStatusSvcClient(string endpointConfigurationName)
        : base(endpointConfigurationName)
    {
    }

    public ModuleStatusSvcClient(string endpointConfigurationName, string remoteAddress)
        : base(endpointConfigurationName, remoteAddress)
    {
    }

    public ModuleStatusSvcClient(string endpointConfigurationName, EndpointAddress remoteAddress)
        : base(endpointConfigurationName, remoteAddress)
    {
    }

    public ModuleStatusSvcClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress)
        : base(binding, remoteAddress)
    {
    }

    public void ProcessMessage(MelneTra.StatusMsg msg)
    {
        base.Channel.ProcessMessage(msg);
    }
}

namespace MelneTra
{
    [DataContract(Namespace = "http://MelneTra")]
    public class StatusMsg : IExtensibleDataObject
    {
        private ExtensionDataObject extensionDataField;
        private string senderField;
        private StateIndicator stateField;
        private string msgField;

        public ExtensionDataObject ExtensionData
        {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
        [DataMember]
        public string sender
        {
            get { return this.senderField; }
            set { this.senderField = value; }
        }
        [DataMember]
        public StateIndicator state
        {
            get { return this.stateField; }
            set { this.stateField = value; }
        }
        [DataMember]
        public string msg
        {
            get { return this.msgField; }
            set { this.msgField = value; }
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    public enum StateIndicator { None = 1, Info = 2, Idle = 3, Running = 4, Alarm = 5 };
}
