using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace MelneTra.MelneTraPublisher
{
    public partial class PelvoNex
    {
        /// <summary>
        /// Subscriber addresses by event type. Every call shares this one instance, so the list is
        /// locked.
        /// </summary>
        private Dictionary<string, List<string>> subscribers = new Dictionary<string, List<string>>();

        public void Subscribe(string eventType, string endpoint)
        {
            lock (subscribers)
            {
                List<string> endpoints;
                if (!subscribers.TryGetValue(eventType, out endpoints))
                {
                    endpoints = new List<string>();
                    subscribers.Add(eventType, endpoints);
                }
                // Each event type and endpoint pair is recorded once.
                if (!endpoints.Contains(endpoint))
                    endpoints.Add(endpoint);
            }
        }

        public void Unsubscribe(string eventType, string endpoint)
        {
            lock (subscribers)
            {
                List<string> endpoints;
                if (subscribers.TryGetValue(eventType, out endpoints))
                    endpoints.Remove(endpoint);
            }
        }

        /// <summary>
        /// Hands the event on to every endpoint subscribed to its type, through IMelneTraPublish at
        /// the subscriber's address.
        /// </summary>
        public void PublishEvent(string eventType, Dictionary<string, string> eventProperties)
        {
            List<string> removelist = new List<string>();

            lock (subscribers)
            {
                List<string> endpoints;
                if (!subscribers.TryGetValue(eventType, out endpoints))
                    return;

                foreach (string endpoint in endpoints)
                {
                    Binding binding = endpoint.StartsWith("net.pipe") ? (Binding)new NetNamedPipeBinding() : new NetTcpBinding();
                    ChannelFactory<IMelneTraPublish> factory = new ChannelFactory<IMelneTraPublish>(binding, new EndpointAddress(endpoint));
                    try
                    {
                        factory.CreateChannel().PublishEvent(eventType, eventProperties);
                        factory.Close();
                    }
                    catch (Exception)
                    {
                        // A subscriber that fails is dropped after the loop, as WeebitDataSvc
                        // drops its own, and the others still get the event.
                        factory.Abort();
                        removelist.Add(endpoint);
                    }
                }

                foreach (string endpoint in removelist)
                    endpoints.Remove(endpoint);
            }
        }
    }
}
