extern alias teldero;
using System.ServiceModel;
using MelneTra.MelneTraHost;
using teldero::MelneTra.TelderoData;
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
        public void StartsTheConfiguredModulesAndUnloadsAndLoadsThem()
        {
            Assert.Contains("The service is ready.", system.HostOutput);
            IMelneTraHost host = new ChannelFactory<IMelneTraHost>(new NetTcpBinding(), "net.tcp://localhost:9000/MelneTraHost").CreateChannel();
            string[] all = { "WeebitData", "TelderoData", "FenvaVel", "MelneTraPublisher" };
            Assert.Equal(all, host.ConfiguredModules());
            Assert.Equal(all, host.LoadedModules());

            host.Unload("TelderoData");
            Assert.Equal(new[] { "WeebitData", "FenvaVel", "MelneTraPublisher" }, host.LoadedModules());
            host.Load("TelderoData");
            host.Load("NoSuchModule");
            Assert.Equal(new[] { "WeebitData", "FenvaVel", "MelneTraPublisher", "TelderoData" }, host.LoadedModules());

            // The module loaded again opened its port again. Reload is left out: Mono 6.8 aborts
            // now and then when it unloads several module domains in one call (see README).
            Assert.NotNull(SystemFixture.Client<ITelderoData>().GetTelderoNames());
        }
    }
}
