using System;
using System.IO;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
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
        public void ModuleHostsFreeTheirPortsAndOutliveAnAbsentStatusViewer()
        {
            // A loader whose host is no IDisposable disposes without a throw.
            MelneTraLoader plain = new MelneTraLoader();
            plain.LoadAssembly("StatusViewer", "MelneTra.ModuleStatusSvc");
            plain.Dispose();

            // A port in use, here the running host's, makes the module host throw.
            Assert.ThrowsAny<Exception>(() => new PelvoNexHost());

            // The modules in a domain of their own, as the host loads them, on other ports and with
            // no status viewer listening.
            string config = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Modules.config");
            File.WriteAllText(config, File.ReadAllText(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile).Replace("localhost:90", "localhost:91").Replace("/Test", "/ModuleTest"));
            AppDomain domain = AppDomain.CreateDomain("Modules", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
            string[,] modules = { { "WeebitData", "MelneTra.WeebitData.WeebitDataSvcHost", "9101" }, { "TelderoData", "MelneTra.TelderoData.TelderoDataSvcHost", "9103" }, { "FenvaVel", "MelneTra.FenvaVelHost", "9104" } };
            MelneTraLoader[] loaders = new MelneTraLoader[3];
            for (int i = 0; i < 3; i++)
            {
                loaders[i] = (MelneTraLoader)domain.CreateInstanceFromAndUnwrap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MelneTraHost.exe"), typeof(MelneTraLoader).FullName);
                loaders[i].LoadAssembly(modules[i, 0], modules[i, 1]);
                new TcpClient("localhost", int.Parse(modules[i, 2])).Close();
            }

            // The heartbeat's failed sends end neither the thread nor the process.
            using (MelneTraProductionClient production = new MelneTraProductionClient(new NetTcpBinding(), new EndpointAddress("net.tcp://localhost:9104/MelneTraProduction")))
            {
                production.Start();
                Thread.Sleep(1500);
                Assert.Equal(ProductionState.Running, production.PState());
            }

            for (int i = 0; i < 3; i++)
            {
                loaders[i].Dispose();
                Assert.Throws<SocketException>(() => new TcpClient("localhost", int.Parse(modules[i, 2])));
            }
        }
    }
}
