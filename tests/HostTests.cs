using System;
using System.IO;
using System.ServiceModel;
using MelneTra.MelneTraHost;
using MelneTra.MelneTraPublisher;
using Xunit;

namespace MelneTra.Tests
{
    [Collection("system")]
    public class HostTests
    {
        readonly SystemFixture system;

        public HostTests(SystemFixture system)
        {
            this.system = system;
        }

        [Fact]
        public void StartsTheConfiguredModulesAndLoadsNoUnknownOne()
        {
            Assert.Contains("The service is ready.", system.HostOutput);
            IMelneTraHost host = new ChannelFactory<IMelneTraHost>(new NetTcpBinding(), "net.tcp://localhost:9000/MelneTraHost").CreateChannel();
            string[] all = { "WeebitData", "TelderoData", "FenvaVel", "MelneTraPublisher" };
            Assert.Equal(all, host.ConfiguredModules());
            Assert.Equal(all, host.LoadedModules());

            // Unload, Load of a loaded module and Reload unload module domains, which aborts
            // Mono 6.8 now and then (see README): they are left out here.
            host.Load("NoSuchModule");
            Assert.Equal(all, host.LoadedModules());

            // A module added to the config file since the start is found by Load.
            string config = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MelneTraHost.exe.config");
            string given = File.ReadAllText(config);
            try
            {
                File.WriteAllText(config, given.Replace("</MelneTraModules>", "<module name=\"StatusViewer\" host=\"MelneTra.ModuleStatusSvc\" /></MelneTraModules>"));
                host.Load("StatusViewer");
                Assert.Contains("StatusViewer", host.LoadedModules());
            }
            finally
            {
                File.WriteAllText(config, given);
            }
        }

        [Fact]
        public void ModuleHostsThrowOnAFailedStartAndLoadersDisposeAnyHost()
        {
            // A port in use, here the running host's, makes the module host throw.
            Assert.ThrowsAny<Exception>(() => new PelvoNexHost());

            // A loader whose host is no IDisposable disposes without a throw.
            MelneTraLoader plain = new MelneTraLoader();
            plain.LoadAssembly("StatusViewer", "MelneTra.ModuleStatusSvc");
            plain.Dispose();
        }
    }
}
