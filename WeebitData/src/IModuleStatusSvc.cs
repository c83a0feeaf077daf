using System;
using System.Data.Common;
using System.Data.SqlClient;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Net.Sockets;

[ServiceContract(Namespace = "http://MelneTra", ConfigurationName = "IModuleStatusSvc")]
[System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "3.0.0.0")]
public interface IModuleStatusSvc
{
    [OperationContract(IsOneWay = true, Action = "http://MelneTra/IModuleStatusSvc/ProcessMessage")]
    void ProcessMessage(MelneTra.StatusMsg msg);
}
