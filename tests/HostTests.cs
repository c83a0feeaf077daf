using System.ServiceModel;
using MelneTra.MelneTraHost;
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
        }
    }
}
