using System.ServiceModel;
using MelneTra;

namespace MelneTra.TelderoData
{
    // Soa implementation:

    [ServiceContract(Namespace = "http://MelneTra")]
    public interface ITelderoData
    {
        /// <summary>
        /// Returns null when there is no teldero with the given name.
        /// </summary>
        [OperationContract]
        TelderoData GetTeldero(string name);

        [OperationContract]
        TelderoData[] GetWeebles();

        [OperationContract]
        string[] GetTelderoNames();

        /// <summary>
        /// Returns false when the teldero is not found or the save fails.
        /// </summary>
        [OperationContract]
        bool UpdateTeldero(TelderoData teldero);

        /// <summary>
        /// Returns false when the name already exists or the save fails.
        /// </summary>
        [OperationContract]
        bool NewTeldero(TelderoData teldero);
    }

}
