/*
 * Hosts one PelvoNex under WCF, exposing both contracts over TCP and named pipes at base addresses
 * read from appSettings. The constructor builds and opens the host, so a constructed PelvoNexHost
 * is already listening. Dispose closes it, or aborts it if faulted.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.ServiceModel;

namespace MelneTra.MelneTraPublisher
{
    public class PelvoNexHost : IDisposable
    {
        private ServiceHost host = null;
        private PelvoNex publisherSvc = null;

        public PelvoNexHost()
        {
            NetTcpBinding tcpBinding = new NetTcpBinding();
            NetNamedPipeBinding pipeBinding = new NetNamedPipeBinding();
            // The source is set up before the try, so the catch below can log under it.
            if (!EventLog.SourceExists("MelneTra"))
                EventLog.CreateEventSource("MelneTra", "Application");
            try
            {
                publisherSvc = new PelvoNex();
                // A missing key gives new Uri a null, which throws and is logged by the catch.
                Uri baseTcpAddress = new Uri(ConfigurationManager.AppSettings["baseTcpMelneTraPublisher"]);
                Uri basePipeAddress = new Uri(ConfigurationManager.AppSettings["basePipeMelneTraPublisher"]);
                // Passing the instance requires the Single instance mode declared on PelvoNex,
                // otherwise ServiceHost throws.
                host = new ServiceHost(publisherSvc, baseTcpAddress, basePipeAddress);
                // Each address carries both contracts on its transport, so clients choose by
                // contract, not address.
                host.AddServiceEndpoint(typeof(IMelneTraSubscription), tcpBinding, baseTcpAddress);
                host.AddServiceEndpoint(typeof(IMelneTraSubscription), pipeBinding, basePipeAddress);
                host.AddServiceEndpoint(typeof(IMelneTraPublish), tcpBinding, baseTcpAddress);
                host.AddServiceEndpoint(typeof(IMelneTraPublish), pipeBinding, basePipeAddress);
                host.Open();
            }
            catch (Exception ex)
            {
                // Startup failures are logged and thrown on, with the host aborted, so the caller
                // knows that the service is not listening.
                EventLog.WriteEntry("MelneTra", "PelvoNex-Error:" + ex.Message);
                if (host != null) host.Abort();
                throw;
            }
        }

        public void Dispose()
        {
            if (host != null)
            {
                // Close throws on a faulted host, so Abort is used instead.
                if (host.State == CommunicationState.Faulted)
                    host.Abort();
                else
                    host.Close();
                // Clearing host makes a second Dispose call do nothing.
                host = null;
            }
        }
    }
}
