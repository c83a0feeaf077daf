/*
 * Hosts an in-process IMelneTraPublish listener and subscribes it to the publisher module at port
 * 9005 over TCP. It then checks which published events reach the listener: duplicates, other event
 * types and events after Unsubscribe must not.
 */
using System.Collections.Generic;
using System.ServiceModel;
using MelneTra.MelneTraPublisher;
using Xunit;

namespace MelneTra.Tests
{
    [Collection("system")]
    public class PublisherTests
    {
        /// <summary>
        /// Single instance mode makes the ServiceHost dispatch to the listener object passed to it,
        /// so the test reads the list of that same object.
        /// </summary>
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
        class Listener : IMelneTraPublish
        {
            public readonly List<string> Received = new List<string>();

            public void PublishEvent(string eventType, Dictionary<string, string> eventProperties)
            {
                // The lock guards the list because WCF may call the service on a thread other than
                // the test's.
                lock (Received) Received.Add(eventType + ":" + eventProperties["lot"]);
            }
        }

        /// <summary>
        /// The fixture is taken only so that the host with the publisher is running before the
        /// test; it is not kept.
        /// </summary>
        public PublisherTests(SystemFixture system)
        {
        }

        [Fact]
        public void DeliversAnEventToTheEndpointsSubscribedToItsType()
        {
            const string address = "net.tcp://localhost:9020/Listener";
            Listener listener = new Listener();
            ServiceHost host = new ServiceHost(listener);
            host.AddServiceEndpoint(typeof(IMelneTraPublish), new NetTcpBinding(), address);
            host.Open();
            IMelneTraSubscription subscription = new ChannelFactory<IMelneTraSubscription>(new NetTcpBinding(), "net.tcp://localhost:9005/MelneTraPublisher").CreateChannel();
            IMelneTraPublish publish = new ChannelFactory<IMelneTraPublish>(new NetTcpBinding(), "net.tcp://localhost:9005/MelneTraPublisher").CreateChannel();

            // A subscriber that can't be reached is dropped; the others still get the event.
            subscription.Subscribe("done", "net.tcp://localhost:9029/Nobody");
            subscription.Subscribe("done", address);
            // The repeated pair adds no second entry, so lot 1 arrives once, not twice.
            subscription.Subscribe("done", address);
            publish.PublishEvent("done", new Dictionary<string, string> { { "lot", "1" } });
            publish.PublishEvent("started", new Dictionary<string, string> { { "lot", "2" } });
            subscription.Unsubscribe("done", address);
            publish.PublishEvent("done", new Dictionary<string, string> { { "lot", "3" } });

            // Trace: lot 1 reaches the listener once, lot 2 is of type "started", which has no
            // subscribers, and lot 3 follows the Unsubscribe, so only "done:1" is left.
            Assert.Equal(new[] { "done:1" }, listener.Received);
            host.Close();
        }
    }
}
