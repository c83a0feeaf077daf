namespace MelneTra {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    public enum ProductionState : int {
        Idle = 1,
        Running = 2,
        Stopped = 3,
        Paused = 4,
    }
}
