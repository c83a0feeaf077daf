/*
 * Declares the contract the host exposes for starting, pausing, stopping and resuming production
 * and reading its state, plus the state values.
 */
using System.ServiceModel;


namespace MelneTra

{
	[ServiceContract(Namespace = "http://MelneTra")]
	public interface IMelneTraProduction
	{
		[OperationContract]
		void Start();

		[OperationContract]
		void Pause();

		[OperationContract]
		void Stop();

		[OperationContract]
		void Resume();

        [OperationContract]
        ProductionState PState();
    }

    public enum ProductionState
    {
        Idle=1, Running=2, Stopped=3, Paused=4
    }
}
