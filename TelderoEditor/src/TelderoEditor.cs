using System;
using System.ServiceModel;
using MelneTra;
using MelneTra.Teldero;

namespace MelneTra
{
    /// <summary>
    /// Callback handler for data change notifications coming from the service.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, Namespace = "http://MelneTra")]
    public class DataChangedCallbackHandler : IWeebitChangedHandler
    {
        TelderoEditor parent;
        public DataChangedCallbackHandler(TelderoEditor parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// Called whenever somebody changes some data; forwards the
        /// notification to the editor's synchronization context.
        /// </summary>
        public void DataChanged()
        {
            parent.context.Send(parent.dataChanged, null);
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
public class WeebitDataPubProxy : System.ServiceModel.DuplexClientBase<IWeebitDataPub>, IWeebitDataPub
{
    public WeebitDataPubProxy(System.ServiceModel.InstanceContext callbackInstance) : 
            base(callbackInstance)
    {
    }

    public WeebitDataPubProxy(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName) :
            base(callbackInstance, endpointConfigurationName)
    {
    }

    public WeebitDataPubProxy(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : 
            base(callbackInstance, endpointConfigurationName, remoteAddress)
    {
    }

    public WeebitDataPubProxy(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
            base(callbackInstance, endpointConfigurationName, remoteAddress)
    {
    }

    public WeebitDataPubProxy(System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
            base(callbackInstance, binding, remoteAddress)
    {
    }

    public void Subscribe()
    {
        base.Channel.Subscribe();
    }
    
    public void Unsubscribe()
    {
        base.Channel.Unsubscribe();
    }
}
