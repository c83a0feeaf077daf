namespace MelneTra {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://MelneTra", ConfigurationName="IMelneTraProduction")]
    public interface IMelneTraProduction {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://MelneTra/IMelneTraProduction/Start", ReplyAction="http://MelneTra/IMelneTraProduction/StartResponse")]
        void Start();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://MelneTra/IMelneTraProduction/Stop", ReplyAction="http://MelneTra/IMelneTraProduction/StopResponse")]
        void Stop();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://MelneTra/IMelneTraProduction/Pause", ReplyAction="http://MelneTra/IMelneTraProduction/PauseResponse")]
        void Pause();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://MelneTra/IMelneTraProduction/Resume", ReplyAction="http://MelneTra/IMelneTraProduction/ResumeResponse")]
        void Resume();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://MelneTra/IMelneTraProduction/PState", ReplyAction="http://MelneTra/IMelneTraProduction/PStateResponse")]
        ProductionState PState();
    }
}
