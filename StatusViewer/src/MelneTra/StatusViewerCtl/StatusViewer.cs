/*
 * Hosts a WCF endpoint inside a WinForms user control and shows one status panel for each sender
 * that reports to it. On load, outside the designer, the viewer makes sure a message queue exists,
 * then opens a ServiceHost around a single ModuleStatusSvc instance at the configured base
 * address. Each one-way ProcessMessage call is wrapped in a MessageEvent and raised through
 * MsgReceived. The viewer then updates the panel named after the sender, or creates that panel and
 * lays out the grid again. StatusWndCtl shows the sender as a coloured header above a capped
 * message list.
 */
namespace MelneTra.StatusViewerCtl
{
    using System;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.Messaging;
    using System.Diagnostics;
    using System.Windows.Forms;
    using System.Drawing;

    public partial class StatusViewer : UserControl
    {
        ModuleStatusSvc handler;
        ServiceHost host = null;
        public StatusViewer()
        {
            InitializeComponent();
        }

        private void StatusViewer_Load(object sender, EventArgs e)
        {

            if (!DesignMode)
            {
                // The second argument to Create makes the queue non-transactional when it has to
                // be created here.
                string queueName = System.Configuration.ConfigurationManager.AppSettings["statusMQName"];
                if (!MessageQueue.Exists(queueName))
                    MessageQueue.Create(queueName, false);

                try
                {
                    handler = new ModuleStatusSvc();
                    handler.MsgReceived += handler_MsgReceived;
                    string baseAddress = System.Configuration.ConfigurationManager.AppSettings["baseAddress"];
                    // Passing an instance to ServiceHost is what requires the Single instance mode
                    // set on ModuleStatusSvc, so every call reaches this handler and its
                    // subscriber.
                    host = new ServiceHost(handler, new Uri(baseAddress));
                    host.Open();
                }
                catch (Exception ex)
                {
                    EventLog.WriteEntry("MelneTra", "StatusViewer-Error:" + ex.Message);
                    // Abort rather than Close, because a host that failed to open may be faulted;
                    // clearing the field keeps Dispose from closing it again.
                    if (host != null) host.Abort();
                    host = null;
                }
            }
        }

        void handler_MsgReceived(object sender, EventArgs e)
        {
            // Panels are found by Name, which is set to the sender string when a panel is created,
            // so each sender gets exactly one panel.
            Control[] controls = Controls.Find(((MessageEvent)e).sender, true);
            if (controls.Length > 0)
            {
                ((StatusWndCtl)controls[0]).Status = ((MessageEvent)e).msg;
                ((StatusWndCtl)controls[0]).State = TranslateStateColor(((MessageEvent)e).state);
            }
            else
            {
                StatusWndCtl statWnd = new StatusWndCtl();
                // The Name must be set before Add so the next message from this sender is found by
                // Controls.Find instead of creating a duplicate.
                statWnd.Name = ((MessageEvent)e).sender;
                Controls.Add(statWnd);
                statWnd.Header = ((MessageEvent)e).sender;
                statWnd.Status = ((MessageEvent)e).msg;
                statWnd.State = TranslateStateColor(((MessageEvent)e).state);
                RearrangeControls();
            }
        }

        /// <summary>
        /// Lays panels out row by row using the first panel's size as the cell size. For example, a
        /// 600-pixel-wide viewer with 200-pixel panels fits 3 per row, and 7 panels need (7+3-1)/3
        /// = 3 rows.
        /// </summary>
        private void RearrangeControls()
        {
            if (Controls.Count == 0)
                return;

            int width = Controls[0].Width;
            int height = Controls[0].Height;

            int xEntities = this.Width / width;
            // A viewer narrower than one panel still places one panel per row.
            if (xEntities < 1)
                xEntities = 1;


            int index = 0;
            for (int y = 0; y < (Controls.Count + xEntities - 1) / xEntities; y++)
            {
                for (int x = 0; x < xEntities && index < Controls.Count; x++)
                {
                    Controls[index].Location = new Point(x * width, y * height);
                    index++;
                }
            }

        }

        private void StatusViewer_ControlRemoved(object sender, ControlEventArgs e)
        {
            // The other panels close the gap; the listener stays open for later messages.
            RearrangeControls();
        }

        private Color TranslateStateColor(StateIndicator state)
        {
            switch (state)
            {
                case StateIndicator.Alarm:
                    return Color.Red;
                case StateIndicator.Idle:
                    return Color.Yellow;
                case StateIndicator.Running:
                    return Color.Green;
                // None and Info, and any other value, show as white.
                default:
                    return Color.White;
            }
        }

        private void StatusViewer_SizeChanged(object sender, EventArgs e)
        {
            if(!DesignMode)
            RearrangeControls();
        }
    }

    [DataContract(Namespace = "http://MelneTra")]
    public class StatusMsg
    {
        [DataMember]
        public string sender;
        [DataMember]
        public string msg;
        [DataMember]
        public StateIndicator state;
    }


    /// <summary>
    /// Single instance mode is needed because the ServiceHost is built from an existing object.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class ModuleStatusSvc : IModuleStatusSvc
    {
        #region IModuleStatusSvc Members


        public event EventHandler MsgReceived;

        [OperationBehavior]
        public void ProcessMessage(StatusMsg msg)
        {
            // Without a subscriber the message is dropped silently.
            if (MsgReceived != null)
            {
                MessageEvent e = new MessageEvent(msg);
                MsgReceived(this, e);
            }
        }

        #endregion
    }

    /// <summary>
    /// The senders' namespace, so that their actions and messages match.
    /// </summary>
    [ServiceContract(Namespace = "http://MelneTra")]
    public interface IModuleStatusSvc
    {
        /// <summary>
        /// One-way, so callers do not wait for the viewer to handle the message.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ProcessMessage(StatusMsg msg);
    }

    public enum StateIndicator
    { None, Info, Idle, Running, Alarm }

    public class MessageEvent : EventArgs
    {
        public string sender;
        public string msg;
        public StateIndicator state;
        public MessageEvent(StatusMsg statMsg)
        {
            sender = statMsg.sender;
            msg = statMsg.msg;
            state = statMsg.state;
        }
    }

    public partial class StatusWndCtl : UserControl
    {
        public StatusWndCtl()
        {
            InitializeComponent();
        }

        public string Header
        {
            set
            {
                labelName.Text = value;
            }
        }

        public Color State
        {
            set
            {
                labelName.BackColor = value;
            }
        }

        /// <summary>
        /// Appends instead of replacing. Once there are more than 100 entries, the oldest is
        /// removed, so the list holds at most 100.
        /// </summary>
        public string Status
        {
            set
            {
                listMessages.Items.Add(value);
                if (listMessages.Items.Count > 100)
                    listMessages.Items.RemoveAt(0);
            }
        }

        private void StatusWndCtl_Resize(object sender, EventArgs e)
        {
            labelName.Width = Width;
            listMessages.Width = Width;
            // The list fills the height that the header label leaves free.
            listMessages.Height = Height - labelName.Height;
        }

    }

}
