extern alias viewer;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using MelneTra.WeebitData;
using Xunit;

namespace MelneTra.Tests
{
    [Collection("system")]
    public class WeebitDataTests
    {
        readonly SystemFixture system;
        /// <summary>
        /// xUnit builds the class anew for each test, so each test gets its own client.
        /// </summary>
        readonly IWeebitData weebits = SystemFixture.Client<IWeebitData>();

        public WeebitDataTests(SystemFixture system)
        {
            this.system = system;
        }

        static WeebitData.WeebitData Weebit(string name, float length)
        {
            return new WeebitData.WeebitData { Name = name, Description = "d", Length = length, Width = 2, Height = 1, WeebitColor = -16711936, Type = WeebitType.Custom };
        }

        [Fact]
        public void KeepsTheCatalogueAndRefusesADuplicateName()
        {
            // The apostrophe checks that a name holding a quote character is stored and read back
            // intact.
            Assert.True(weebits.NewWeebit(Weebit("O'Brien", 4)));
            Assert.Equal(4, weebits.GetWeebit("O'Brien").Length);
            Assert.Equal(WeebitType.Custom, weebits.GetWeebit("O'Brien").Type);
            Assert.Contains(weebits.GetWeebits(), w => w.Name == "O'Brien" && w.WeebitColor == -16711936);
            Assert.Contains("O'Brien", weebits.GetWeebitNames());

            Assert.True(weebits.UpdateWeebit(Weebit("O'Brien", 6)));
            Assert.Equal(6, weebits.GetWeebit("O'Brien").Length);
            Assert.False(weebits.UpdateWeebit(Weebit("unknown", 6)));

            Assert.False(weebits.NewWeebit(Weebit("O'Brien", 5)));
            // A refused duplicate is also reported to the status channel as an alarm.
            Assert.True(system.Reported("WeebitData", m => m.state == viewer::MelneTra.StateIndicator.Alarm));

            // A new service reads the file that the module wrote.
            Assert.Equal(6, new WeebitDataSvc().GetWeebit("O'Brien").Length);
        }

        class Subscriber : IWeebitChangedHandler
        {
            public int Changes;

            public void DataChanged()
            {
                Changes++;
            }
        }

        [Fact]
        public void TellsSubscribersOfNewAndUpdatedWeebitsUntilTheyUnsubscribe()
        {
            Subscriber subscriber = new Subscriber();
            // The InstanceContext routes DataChanged callbacks to the subscriber. "*" takes the
            // first qualifying client endpoint for this contract from the config.
            IWeebitDataPub pub = new DuplexChannelFactory<IWeebitDataPub>(new InstanceContext(subscriber), "*").CreateChannel();
            pub.Subscribe();
            Assert.True(weebits.NewWeebit(Weebit("notice", 3)));
            Assert.True(SystemFixture.WaitFor(() => subscriber.Changes == 1));
            Assert.True(weebits.UpdateWeebit(Weebit("notice", 4)));
            Assert.True(SystemFixture.WaitFor(() => subscriber.Changes == 2));
            pub.Unsubscribe();
            Assert.True(weebits.NewWeebit(Weebit("after", 1)));
            // A missing callback can't be waited for, so a fixed pause is used. The count must
            // stay at 2 after the unsubscribe.
            Thread.Sleep(1000);
            Assert.Equal(2, subscriber.Changes);
        }
    }
}
