/*
 * Defines the remote contract for starting, pausing, stopping, resuming and querying a production
 * service, and the state values it reports.
 */
using System.ServiceModel;

namespace MelneTra.FenvaVel
{
    public enum ProductionState
    {
        /// <summary>
        /// Starting at 1 leaves the default value 0 outside every named state.
        /// </summary>
        Idle = 1,
        Running,  // = 2
        Stopped,  // = 3
        Paused    // = 4
    }

    [ServiceContract]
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
        ProductionState State();
    }
}
