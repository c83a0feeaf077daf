using System.Runtime.Serialization;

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
            get { return extensionDataField; }
            set { extensionDataField = value; }
        }

        [DataMember]
        public string sender
        {
            get { return senderField; }
            set { senderField = value; }
        }

        [DataMember]
        public StateIndicator state
        {
            get { return stateField; }
            set { stateField = value; }
        }

        [DataMember]
        public string msg
        {
            get { return msgField; }
            set { msgField = value; }
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    public enum StateIndicator { None = 1, Info=2, Idle=3,Running=4,Alarm=5 }
}
