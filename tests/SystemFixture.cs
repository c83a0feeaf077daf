extern alias viewer;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Status = viewer::MelneTra;

namespace MelneTra.Tests
{
    /// <summary>
    /// Starts the host program as the README does, with the tests' config as its own, and a status
    /// listener that keeps what the modules report. ENTER ends the host when the tests end.
    /// </summary>
    public sealed class SystemFixture : IDisposable
    {
        readonly List<Status.MessageEvent> messages = new List<Status.MessageEvent>();
        readonly Status.ModuleStatusSvc status = new Status.ModuleStatusSvc();
        ServiceHost statusHost;
        readonly Process host;

        public SystemFixture()
        {
            // A fresh start: the modules build their tables anew.
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WeebitData.xml"));
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TelderoData.xml"));

            status.MsgReceived += (s, e) => { lock (messages) messages.Add((Status.MessageEvent)e); };
            StatusListening(true);

            // The host writes to a file: with its output read through a pipe, the modules'
            // listeners under Mono now and then stopped accepting.
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MelneTraHost.log"));
            ProcessStartInfo start = new ProcessStartInfo("sh", "-c \"exec mono MelneTraHost.exe > MelneTraHost.log 2>&1\"");
            start.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            start.UseShellExecute = false;
            start.RedirectStandardInput = true;
            host = Process.Start(start);
            Assert.True(WaitFor(() => HostOutput.Contains("Press <ENTER>")), HostOutput);
        }

        public string HostOutput
        {
            get
            {
                using (FileStream log = new FileStream(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MelneTraHost.log"), FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite))
                    return new StreamReader(log).ReadToEnd();
            }
        }

        public bool Reported(string sender, Func<Status.MessageEvent, bool> match)
        {
            return WaitFor(() => Received(sender, match) > 0);
        }

        public int Received(string sender, Func<Status.MessageEvent, bool> match)
        {
            lock (messages) return messages.Count(m => m.sender == sender && match(m));
        }

        /// <summary>
        /// Opens or closes the status listener, as a status viewer that runs or doesn't.
        /// </summary>
        public void StatusListening(bool listening)
        {
            if (!listening)
            {
                statusHost.Close();
                return;
            }
            statusHost = new ServiceHost(status, new Uri("net.tcp://localhost:9010/ModuleStatus"));
            statusHost.Open();
        }

        public void Dispose()
        {
            host.StandardInput.WriteLine();
            if (!host.WaitForExit(30000))
                host.Kill();
            statusHost.Close();
        }

        public static T Client<T>()
        {
            return new ChannelFactory<T>("*").CreateChannel();
        }

        /// <summary>
        /// Waits up to 30 s for the condition, handling the thread's window messages meanwhile.
        /// </summary>
        public static bool WaitFor(Func<bool> condition)
        {
            for (DateTime end = DateTime.Now.AddSeconds(30); DateTime.Now < end; Thread.Sleep(50))
            {
                Application.DoEvents();
                if (condition())
                    return true;
            }
            return false;
        }

        static readonly BlockingCollection<Action> uiWork = StartUiThread();

        static BlockingCollection<Action> StartUiThread()
        {
            BlockingCollection<Action> work = new BlockingCollection<Action>();
            Thread thread = new Thread(() => { foreach (Action action in work.GetConsumingEnumerable()) action(); });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return work;
        }

        /// <summary>
        /// Runs a test that shows windows on the one UI thread that all such tests share, as a
        /// program has one: WinForms keeps its synchronization context for that thread.
        /// </summary>
        public static void OnUiThread(Action test)
        {
            Exception failure = null;
            ManualResetEvent done = new ManualResetEvent(false);
            uiWork.Add(() => { try { test(); } catch (Exception ex) { failure = ex; } done.Set(); });
            done.WaitOne();
            if (failure != null)
                ExceptionDispatchInfo.Capture(failure).Throw();
        }

        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        public static void Call(object target, string name, params object[] args)
        {
            target.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }
    }

    [CollectionDefinition("system")]
    public class SystemCollection : ICollectionFixture<SystemFixture>
    {
    }
}
