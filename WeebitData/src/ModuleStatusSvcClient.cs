using MelneTra;

[System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "3.0.0.0")]
[System.Diagnostics.DebuggerStepThrough]
public class ModuleStatusSvcClient : System.ServiceModel.ClientBase<IModuleStatusSvc>, IModuleStatusSvc
{
    public ModuleStatusSvcClient()
    {
    }

    public ModuleStatusSvcClient(string endpointConfigurationName) :
            base(endpointConfigurationName)
    {
    }

    public ModuleStatusSvcClient(string endpointConfigurationName, string remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
    {
    }

    public ModuleStatusSvcClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
    {
    }

    public ModuleStatusSvcClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
            base(binding, remoteAddress)
    {
    }

    public void ProcessMessage(StatusMsg msg)
    {
        base.Channel.ProcessMessage(msg);
    }
}
