/*
 * Contract through which a subscriber registers or drops an endpoint for one event type.
 */
using System.ServiceModel;

namespace MelneTra.MelneTraPublisher
{
    /// <summary>
    /// MelneTra PublishServer-Client
    /// 订阅者与PublishServer的交互界面
    /// 
    /// Zone:MelneTraPublish
    /// </summary>
    [ServiceContractAttribute(Namespace = "http://MelneTra")]
    public interface IMelneTraSubscription
    {
        /// <summary>
        /// Request-reply, so a failed registration reaches the caller.
        /// </summary>
        [OperationContractAttribute(IsOneWay = false)]
        void Subscribe(string eventType, string endpoint);

        /// <summary>
        /// Takes the same pair that Subscribe took.
        /// </summary>
        [OperationContractAttribute(IsOneWay = false)]
        void Unsubscribe(string eventType, string endpoint);
    }
}
