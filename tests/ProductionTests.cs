/*
 * Runs the production module through one start, pause, resume and stop cycle with its client and
 * checks the state it reports. It also checks the heartbeat messages that the shared
 * SystemFixture's status listener collects.
 */
using System.Threading;
using Xunit;

namespace MelneTra.Tests
{
    [Collection("system")]
    public class ProductionTests
    {
        readonly SystemFixture system;

        public ProductionTests(SystemFixture system)
        {
            this.system = system;
        }

        [Fact]
        public void StartsPausesResumesAndStopsTheHeartbeat()
        {
            using (MelneTraProductionClient client = new MelneTraProductionClient())
            {
                client.Start();
                Assert.Equal(ProductionState.Running, client.PState());
                Assert.True(system.Reported("ProductionSvc", m => m.msg.StartsWith("Running:")));

                client.Pause();
                Assert.Equal(ProductionState.Paused, client.PState());
                // The message count taken while paused must not grow over the six seconds that
                // follow, so a paused module sends nothing in that span.
                int beats = system.Received("ProductionSvc", m => true);
                Thread.Sleep(6000);
                Assert.Equal(beats, system.Received("ProductionSvc", m => true));

                client.Resume();
                Assert.Equal(ProductionState.Running, client.PState());
                client.Stop();
                Assert.Equal(ProductionState.Stopped, client.PState());

                // With no status viewer listening, the heartbeat's failed sends leave the host up.
                system.StatusListening(false);
                try
                {
                    client.Start();
                    // The 1.5 s wait gives the heartbeat time to try its sends to the closed
                    // listener before the state is read.
                    Thread.Sleep(1500);
                    Assert.Equal(ProductionState.Running, client.PState());
                    client.Stop();
                }
                finally
                {
                    // The listener is reopened in finally because every test in the system
                    // collection shares the fixture, and Received and Reported would see no new
                    // messages without it.
                    system.StatusListening(true);
                }
            }
        }
    }
}
