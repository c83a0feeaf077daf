using System;
using System.Configuration;
using System.ServiceModel;
using System.Text;

namespace MelneTra.MelneTraHost
{
	class Program
	{
		static void Main(string[] args)
		{
			ServiceHost serviceHost = null;
			// Modules are loaded here, before the endpoints open, so a configuration error still
			// lets the console start.
			MelneTraHostSvc service = new MelneTraHostSvc();
			NetTcpBinding tcp = new NetTcpBinding();
			NetNamedPipeBinding pipe = new NetNamedPipeBinding();
			Uri baseTcp, basePipe;
			StringBuilder consolemsg = new StringBuilder();
			try
			{
				baseTcp = new Uri(ConfigurationManager.AppSettings["baseTcpMelneTraHost"]);
				basePipe = new Uri(ConfigurationManager.AppSettings["basePipeMelneTraHost"]);

				// Passing the instance requires the service's single instance mode.
				serviceHost = new ServiceHost(service, baseTcp, basePipe);
				serviceHost.AddServiceEndpoint(typeof(IMelneTraHost), tcp, baseTcp);
				serviceHost.AddServiceEndpoint(typeof(IMelneTraHost), pipe, basePipe);
				serviceHost.Open();

				consolemsg.Append("The service is ready.");
			}
			catch (Exception ex)
			{
				consolemsg.Append("Failed initializing service. Error:" + ex.Message);
				// A host that failed to open is aborted here, since Close would throw at the end.
				if (serviceHost != null) serviceHost.Abort();
				serviceHost = null;
			}

			Console.WriteLine(consolemsg.ToString());

			Console.WriteLine("Press <ENTER> to terminate service.");
			Console.WriteLine();
			Console.ReadLine();

			// The host closes first, letting calls in flight finish, and then the modules are
			// disposed, so no call reaches disposed loaders.
			if (serviceHost != null)
				serviceHost.Close();
			service.Dispose();
		}
	}
}
