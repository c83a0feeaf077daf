/*
 * Defines the one-way WCF contract that modules use to report status. It also defines a
 * single-instance service that turns each received StatusMsg into a MessageEvent and raises it
 * through MsgReceived. StatusMsg is the serialized form; MessageEvent copies its three fields for
 * subscribers.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace MelneTra
{
    public enum StateIndicator
    {
        None,
        Info,
        Idle,
        Running,
        Alarm
    }

    [DataContract(Namespace = "http://MelneTra")]
    public class StatusMsg
    {
        [DataMember]
        public string sender;
        [DataMember]
        public string msg;
        [DataMember]
        public StateIndicator state; // 1=information, 2=idle, 3=normal run, 4=alarm
    }

    [ServiceContract(Namespace = "http://MelneTra")]
    public interface IModuleStatusSvc
    {
        [OperationContract(IsOneWay = true)]
        void ProcessMessage(StatusMsg msg);
    }

    /// <summary>
    /// Single mode is needed because the host is built around one existing instance, and WCF
    /// refuses a singleton instance under other modes.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class ModuleStatusSvc : IModuleStatusSvc
    {
        public event EventHandler MsgReceived;

        [OperationBehavior]
        public void ProcessMessage(StatusMsg msg)
        {
            // With no subscriber the message is dropped.
            if (MsgReceived != null)
            {
                MessageEvent e = new MessageEvent(msg);
                MsgReceived(this, e);
            }
        }
    }

    public class MessageEvent : EventArgs
    {
        public string sender;
        public string msg;
        public StateIndicator state; // 1=information, 2=idle, 3=normal run, 4=alarm

        public MessageEvent(StatusMsg statMsg)
        {
            sender = statMsg.sender;
            msg = statMsg.msg;
            state = statMsg.state;
        }
    }
}
