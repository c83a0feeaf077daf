/*
 * Defines a session-based publish contract: Subscribe opens the session, and the client then gets
 * one-way DataChanged callbacks until Unsubscribe ends it.
 */
using System.ServiceModel;

namespace MelneTra
{
    [ServiceContract(Namespace = "http://MelneTra", CallbackContract = typeof(IWeebitChangedHandler), SessionMode = SessionMode.Required)]
    public interface IWeebitDataPub
    {
        [OperationContract(IsInitiating = true)]
        void Subscribe();

        [OperationContract(IsTerminating = true)]
        void Unsubscribe();
    }

    public interface IWeebitChangedHandler
    {
        [OperationContract(IsOneWay = true)]       
        void DataChanged();
    }
}
