/*
 * WCF contract through which clients reload, load or unload modules by name and list loaded or
 * configured modules.
 */
using System.ServiceModel;

namespace MelneTra.MelneTraHost
{
	[ServiceContract(Namespace = "http://MelneTra")]
	public interface IMelneTraHost
	{
		[OperationContract]
		void Reload();

		[OperationContract]
		void Unload(string modName);

		[OperationContract]
		void Load(string modName);

		[OperationContract]
		string[] LoadedModules();

		[OperationContract]
		string[] ConfiguredModules();
	}
}
