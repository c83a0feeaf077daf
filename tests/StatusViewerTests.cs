/*
 * Tests the status viewer controls from the aliased viewer assembly on the fixture's shared UI
 * thread. Messages go in over TCP as a module sends them, and the helpers read a tile's private
 * label and list by reflection. The tests cover one tile per sender with its header coloured by
 * state, the rows the tiles form, the older viewer on its own port, and a tile's line limit and
 * menu.
 */
extern alias viewer;
using System.Drawing;
using System.Linq;
using System.ServiceModel;
using System.Windows.Forms;
using MelneTra;
using Xunit;
using Viewer = viewer::MelneTra.StatusViewer;

namespace MelneTra.Tests
{
    public class StatusViewerTests
    {
        /// <summary>
        /// A new client per message is opened and disposed, so each Send is a separate call; port
        /// 9011 is the default and the older viewer's test passes 9012.
        /// </summary>
        static void Send(string sender, StateIndicator state, string msg, int port = 9011)
        {
            // The sender's side, as the modules report: the viewer listens at baseMQAddress, the
            // older one at baseAddress.
            using (ModuleStatusSvcClient client = new ModuleStatusSvcClient(new NetTcpBinding(), new EndpointAddress("net.tcp://localhost:" + port + "/ModuleStatus")))
                client.ProcessMessage(new StatusMsg { sender = sender, state = state, msg = msg });
        }

        /// <summary>
        /// The header colour is the BackColor of the tile's private labelName.
        /// </summary>
        static Color Header(Control tile)
        {
            return SystemFixture.Field<Label>(tile, "labelName").BackColor;
        }

        /// <summary>
        /// The lines are the items of the tile's private listMessages.
        /// </summary>
        static ListBox.ObjectCollection Lines(Control tile)
        {
            return SystemFixture.Field<ListBox>(tile, "listMessages").Items;
        }

        [Fact]
        public void ShowsATileForEachSenderColouredByState()
        {
            // WaitFor pumps window messages on this same thread, so the viewer can handle arriving
            // messages and update its tiles while the test polls.
            SystemFixture.OnUiThread(() =>
            {
                Viewer.StatusViewer viewer = new Viewer.StatusViewer();
                Form form = new Form { ClientSize = new Size(600, 300) };
                viewer.Dock = DockStyle.Fill;
                form.Controls.Add(viewer);
                form.Show();

                Send("Alpha", StateIndicator.Alarm, "one");
                Assert.True(SystemFixture.WaitFor(() => viewer.Controls.Count == 1));
                // The viewer's tile for a sender is looked up by the sender's name as its control
                // key.
                Control alpha = viewer.Controls["Alpha"];
                Assert.Equal(Color.Red, Header(alpha));
                Send("Alpha", StateIndicator.Idle, "two");
                Assert.True(SystemFixture.WaitFor(() => Lines(alpha).Count == 2));
                Assert.Equal(new[] { "one", "two" }, Lines(alpha).Cast<string>());
                // The colours checked here and below: Alarm gives red, Idle yellow, Running green,
                // Info AliceBlue.
                Assert.Equal(Color.Yellow, Header(alpha));
                Send("Alpha", StateIndicator.Running, "three");
                Assert.True(SystemFixture.WaitFor(() => Header(alpha) == Color.Green));
                Send("Alpha", StateIndicator.Info, "four");
                Assert.True(SystemFixture.WaitFor(() => Header(alpha) == Color.AliceBlue));
                // Four messages from one sender still leave one tile.
                Assert.Single(viewer.Controls.Cast<Control>());

                // Tiles fill a row as wide as the viewer, then start the next.
                for (int i = 0; i < 3; i++)
                    Send("Beta" + i, StateIndicator.Info, "x");
                Assert.True(SystemFixture.WaitFor(() => viewer.Controls.Count == 4));
                // perRow is the number of whole tiles that fit across; for example a 600 wide
                // viewer and 200 wide tiles give 3, so tile 3 goes to (0, h).
                int w = alpha.Width, h = alpha.Height, perRow = viewer.Width / w;
                for (int i = 0; i < 4; i++)
                    Assert.Equal(new Point(i % perRow * w, i / perRow * h), viewer.Controls[i].Location);
                // perRow below 4 shows that the four tiles actually wrapped, so the loop above
                // also checked a second row.
                Assert.True(perRow < 4);

                // A tile taken away leaves the listener open: the sender's next message makes a
                // new tile.
                viewer.Controls.Remove(alpha);
                Send("Alpha", StateIndicator.Idle, "five");
                Assert.True(SystemFixture.WaitFor(() => viewer.Controls.ContainsKey("Alpha")));
                form.Close();
            });
        }

        [Fact]
        public void OlderViewerTakesTheMessagesOfTheSenders()
        {
            SystemFixture.OnUiThread(() =>
            {
                // It listens at baseAddress, with its endpoint from the config.
                viewer::MelneTra.StatusViewerCtl.StatusViewer viewer = new viewer::MelneTra.StatusViewerCtl.StatusViewer();
                Form form = new Form();
                form.Controls.Add(viewer);
                form.Show();
                // Port 9012 is where the older viewer takes the messages.
                Send("Old", StateIndicator.Alarm, "one", 9012);
                // The wait holds until the tile for "Old" exists and its header shows red for
                // Alarm.
                Assert.True(SystemFixture.WaitFor(() => viewer.Controls.ContainsKey("Old") && Header(viewer.Controls["Old"]) == Color.Red));
                form.Close();
            });
        }

        [Fact]
        public void TileKeepsItsLast100LinesAndItsMenuClearsAndHides()
        {
            SystemFixture.OnUiThread(() =>
            {
                Viewer.StatusWndCtl tile = new Viewer.StatusWndCtl();
                for (int i = 1; i <= 101; i++)
                    tile.Status = "line " + i;
                Assert.Equal(100, Lines(tile).Count);
                Assert.Equal("line 2", Lines(tile)[0]);

                tile.State = Color.Red;
                // Clear alarm turns the header from red back to the system control colour.
                SystemFixture.Field<ToolStripMenuItem>(tile, "clearAlarmToolStripMenuItem").PerformClick();
                Assert.Equal(SystemColors.Control, Header(tile));
                SystemFixture.Field<ToolStripMenuItem>(tile, "hideDisplayToolStripMenuItem").PerformClick();
                Assert.False(tile.Visible);
            });
        }
    }
}
