namespace MelneTra {
    using System.Diagnostics;
    using System.ServiceModel;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [DebuggerStepThroughAttribute()]
    public class MelneTraProductionClient : System.ServiceModel.ClientBase<IMelneTraProduction>, IMelneTraProduction {
        public MelneTraProductionClient() {
        }
        public MelneTraProductionClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        public MelneTraProductionClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        public MelneTraProductionClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        public MelneTraProductionClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        public void Start() {
            base.Channel.Start();
        }
        public void Stop() {
            base.Channel.Stop();
        }
        public void Pause() {
            base.Channel.Pause();
        }
        public void Resume() {
            base.Channel.Resume();
        }
        public ProductionState PState() {
            return base.Channel.PState();
        }
    }
}
