/*
 * Contract through which a publisher hands the service an event type and its string properties.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace MelneTra.MelneTraPublisher
{
    /// <summary>
    /// MelneTra PublishServer-Client
    /// 发布者和PublishServer的交互界面
    /// 
    /// Zone:MelneTraPublish
    /// </summary>
    [ServiceContractAttribute(Namespace = "http://MelneTra")]
    public interface IMelneTraPublish
    {
        /// <summary>
        /// Request-reply, so the publisher waits and sees faults.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        void PublishEvent(string eventType, Dictionary<string, string> eventProperties);
    }
}
