/*
 * Runs a WCF production service whose Start launches a background heartbeat thread and whose Stop
 * signals that thread and waits for it. The single instance context makes every client call work
 * on the same object, so productionState and the current thread and helper are shared across
 * calls. The heartbeat loop sends a timestamped Info status message every five seconds under a
 * randomly picked window name and logs failed sends. Pause and Resume leave the state unchanged.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.ServiceModel;
using System.Threading;

namespace MelneTra.FenvaVel
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class FenvaVel : IMelneTraProduction
    {
        #region Private fields
        bool stopStatus = false;
        ProductionState productionState = ProductionState.Idle;
        /// <summary>
        /// The worker thread and its loop object for the heartbeat. Stop clears the thread but
        /// keeps the helper, so a later Start calls RequestStop on a loop that has already ended,
        /// which has no effect.
        /// </summary>
        Thread statusThread = null;
        ThreadHelper statusThreadHelper = null;
        #endregion

        #region Constructors
        public FenvaVel() { }
        #endregion

        #region IMelneTraProduction Members
        [OperationBehavior]
        public ProductionState State()
        {
            return productionState;
        }

        [OperationBehavior]
        public void Stop()
        {
            stopStatus = true;
            if (statusThreadHelper != null)
                statusThreadHelper.RequestStop();
            
            // Join blocks until the loop checks its flag after its current five second sleep, so
            // Stop can take about five seconds to return.
            if ((statusThread != null) && (statusThread.IsAlive))
                statusThread.Join();
            statusThread = null;
            productionState = ProductionState.Stopped;
        }

        [OperationBehavior]
        public void Resume()
        {
        }

        [OperationBehavior]
        public void Pause()
        {
        }

        [OperationBehavior]
        public void Start()
        {
            stopStatus = false;
            // A heartbeat still running from an earlier Start is told to stop, so only one sends.
            if (statusThreadHelper != null)
                statusThreadHelper.RequestStop();
            // The ref argument is read once into the helper's own field, so the loop ends only
            // through RequestStop and not through this class's stopStatus.
            statusThreadHelper = new ThreadHelper(5, ref stopStatus);
            statusThread = new Thread(new ThreadStart(statusThreadHelper.Process));
            statusThread.Start();
            productionState = ProductionState.Running;
        }
        #endregion



    }

    class ThreadHelper
    {
        /// <summary>
        /// Volatile, so a RequestStop made on a service call thread is seen by the worker loop at
        /// its next check.
        /// </summary>
        volatile bool stopStatus = false;
        int numberOfWindows = 1;

        public ThreadHelper(int numWindows, ref bool stopStatus)
        {
            numberOfWindows = numWindows;
            this.stopStatus = stopStatus;
        }

        public void RequestStop()
        {
            stopStatus = true;
        }

        public void Process()
        {
            while (!stopStatus)
            {
                Random randomStart = new Random();
                // Next excludes its upper bound: with 5 windows the sender is W1 to W4.
                string sender = "W" + randomStart.Next(1, numberOfWindows);


                // A failed send is logged and the loop goes on, so the process stays up.
                try
                {
                    using (var proxy = new ModuleStatusSvcClient())
                    {
                        var msg = new StatusMsg();
                        msg.sender = sender;
                        // The short time text depends on the current culture.
                        msg.msg = DateTime.Now.ToShortTimeString();
                        msg.state = StateIndicator.Info;

                        proxy.ProcessMessage(msg);
                    }
                }
                catch (Exception e)
                {
                    EventLog.WriteEntry("MelneTra", "FenvaVel-Error:" + e.Message);
                }

                // The flag is checked only after this sleep, so it sets both the send interval and
                // how long a stop takes to be seen.
                Thread.Sleep(5000);
            }
        }
    }





}
