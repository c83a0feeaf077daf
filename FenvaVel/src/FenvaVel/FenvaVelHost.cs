/*
 * Builds and opens the WCF host for one shared FenvaVel object, reachable over TCP and named
 * pipes. It first makes sure the event log source used for error entries exists. Dispose closes
 * the host.
 */
using System;
using System.ServiceModel;
using System.Diagnostics;
using System.Configuration;

namespace MelneTra.FenvaVel
{
    /// <summary>
    /// Hosts a single FenvaVel instance on TCP and named-pipe endpoints, with base addresses read
    /// from baseTcpSubMgr and basePipeSubMgr.
    /// </summary>
    public class FenvaVelHost : IDisposable
    {
        private ServiceHost host = null;
        private FenvaVel productionSvc = null;

        #region Constructor
        public FenvaVelHost()
        {
            NetTcpBinding tcpBinding = new NetTcpBinding();
            NetNamedPipeBinding pipeBinding = new NetNamedPipeBinding();

            // The source must exist before any WriteEntry here or in the heartbeat loop can log
            // under it.
            if (!EventLog.SourceExists("MelneTra"))
                EventLog.CreateEventSource("MelneTra", "Application");

            try
            {
                productionSvc = new FenvaVel();

                // A missing setting gives a null string, which the Uri constructor rejects, so the
                // error lands in the catch below.
                Uri baseAddrTcp = new Uri(ConfigurationManager.AppSettings["baseTcpSubMgr"]);
                Uri baseAddrPipe = new Uri(ConfigurationManager.AppSettings["basePipeSubMgr"]);

                // Passing an instance rather than a type requires the Single instance context mode
                // that FenvaVel declares.
                host = new ServiceHost(productionSvc, new Uri[] { baseAddrTcp, baseAddrPipe });

                host.AddServiceEndpoint(typeof(IMelneTraProduction), tcpBinding, baseAddrTcp);
                host.AddServiceEndpoint(typeof(IMelneTraProduction), pipeBinding, baseAddrPipe);

                host.Open();
            }
            catch (Exception oError)
            {
                // Setup failures are logged and thrown on, with the host aborted.
                EventLog.WriteEntry("MelneTra", "FenvaVel-Error:" + oError.Message);
                if (host != null) host.Abort();
                throw;
            }
        }
        #endregion

        #region IDisposable Members
        public void Dispose()
        {
            // host is never null here, because the constructor throws instead of returning without
            // one.
            host.Close();
        }
        #endregion
    }
}
