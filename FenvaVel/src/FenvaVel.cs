/*
 * Hosts one shared production-control service over TCP and named-pipe endpoints, and while it runs
 * sends a status heartbeat from a background thread every five seconds. FenvaVelHost builds the
 * service, reads both base addresses from app settings and opens the host; disposing it stops the
 * service, then closes the host. Start launches the loop on a new thread, and the loop polls the
 * service's public stopStatus flag. Stop sets that flag and waits for the thread, so Pause and
 * Stop both end the heartbeat and differ only in the state PState then reports.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Diagnostics;
using System.Configuration;


namespace MelneTra
{
     /// <summary>
     /// Single instance mode sends every client call to the one object given to ServiceHost, so all
     /// callers share the flag, state and thread below.
     /// </summary>
     [ServiceBehavior(  InstanceContextMode = InstanceContextMode.Single)]
     public class FenvaVel : IMelneTraProduction
     {

         /// <summary>
         /// The heartbeat loop reads this on each pass; once it is true the loop exits after its
         /// current sleep.
         /// </summary>
         public bool stopStatus = false;

         ProductionState productionState = ProductionState.Idle;
         Thread statusThread = null;

         public FenvaVel() 
         {
         }

         #region IMelneTraProduction Members

         public ProductionState PState()
         {
             return productionState;
         }

         public void Stop()
         {
             stopStatus = true;
             // Join blocks the caller until the loop sees the flag, which can take up to the
             // five-second sleep plus one send.
             if (statusThread != null && statusThread.IsAlive) statusThread.Join();
             statusThread = null;
             productionState = ProductionState.Stopped;
         }

         public void Resume()
         {
             // Only a paused service restarts; from Idle, Running or Stopped this does nothing.
             if (productionState == ProductionState.Paused) Start();
         }

         public void Pause()
         {
             Stop();
             // Stop has already ended the thread; overwriting its Stopped state with Paused is
             // what lets Resume act later.
             productionState = ProductionState.Paused;
         }

         public void Start()
         {
             // Cleared before the thread starts, otherwise the new loop would see a leftover true
             // and exit at once.
             stopStatus = false;
             ThreadHelper helper = new ThreadHelper(5, this);
                 
             statusThread = new Thread(new ThreadStart(helper.Process));
             statusThread.Start();
             productionState = ProductionState.Running;
         }

         #endregion

     }

     /// <summary>
     /// Runs the heartbeat loop on the thread that Start creates, reading the stop flag through its
     /// parent reference.
     /// </summary>
     class ThreadHelper
     {
         FenvaVel parent;
         string moduleName = "ProductionSvc";
         int numberOfWindows = 1;

         public ThreadHelper(int numWindows, FenvaVel parent)
         {
             numberOfWindows = numWindows;
             this.parent = parent;
         }

         public void Process()
         {
             while (parent.stopStatus == false)
             {
                 // A fresh client per pass is disposed before the sleep, so no channel is held
                 // open between heartbeats. A failed send is logged and the heartbeat goes on, so
                 // an absent status viewer does not end the process.
                 try
                 {
                     using (ModuleStatusSvcClient statusSvc = new ModuleStatusSvcClient())
                     {
                         StatusMsg sm = new StatusMsg();
                         sm.sender = moduleName;
                         sm.msg = "Running:" + System.DateTime.Now.ToShortTimeString();
                         sm.state = StateIndicator.Info;
                         statusSvc.ProcessMessage(sm);
                     }
                 }
                 catch (Exception e)
                 {
                     EventLog.WriteEntry("MelneTra", "FenvaVel-Error:" + e.Message);
                 }

                 // Each pass sends one message stamped with the short local time, then waits five
                 // seconds.
                 System.Threading.Thread.Sleep(5000);
             }
         }
     }

     public class FenvaVelHost : IDisposable
     {
         ServiceHost host = null;
         FenvaVel productionSvc = null;

         public FenvaVelHost()
         {
             System.ServiceModel.NetTcpBinding tcpBinding = new System.ServiceModel.NetTcpBinding();
             System.ServiceModel.NetNamedPipeBinding pipeBinding = new System.ServiceModel.NetNamedPipeBinding();

             // The source is registered before anything can fail, so the catch below and the
             // heartbeat loop can log under it.
             if (!EventLog.SourceExists("MelneTra")) EventLog.CreateEventSource("MelneTra", "Application");
             try
             {

                 productionSvc = new FenvaVel();

                 // A missing key gives null, so the Uri constructor throws and the catch logs it.
                 Uri baseTcpAddress = new Uri(System.Configuration.ConfigurationManager.AppSettings["baseTcpMelneTraProduction"]);
                 Uri basePipeAddress = new Uri(System.Configuration.ConfigurationManager.AppSettings["basePipeMelneTraProduction"]);


                 // Single instance mode needs an instance here rather than a type; each base
                 // address is also used as its endpoint's address.
                 host = new ServiceHost(productionSvc, baseTcpAddress, basePipeAddress);
                 host.AddServiceEndpoint(typeof(IMelneTraProduction), tcpBinding, baseTcpAddress);
                 host.AddServiceEndpoint(typeof(IMelneTraProduction), pipeBinding, basePipeAddress);
                 host.Open();
             }
             catch (Exception e)
             {
                 // Startup failures are logged and thrown on, with the host aborted.
                 EventLog.WriteEntry("MelneTra", "FenvaVel-Error:" + e.Message);
                 if (host != null) host.Abort();
                 throw;
             }
         }

         public void Dispose()
         {
             // Stopping first ends the heartbeat thread before the host closes.
             productionSvc.Stop();
             host.Close();
         }
     }
}
