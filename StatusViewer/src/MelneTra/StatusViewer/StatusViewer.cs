/*
 * Hosts the status service inside a Windows Forms control and shows one tile per reporting sender.
 * On load outside the designer, it makes sure the configured message queue exists. It then opens a
 * ServiceHost around one ModuleStatusSvc whose MsgReceived event feeds handler_MsgReceived. Each
 * message updates the tile named after its sender or creates one. New tiles, removals and resizes
 * reflow every tile into a grid.
 */
using System;
using System.ComponentModel;
using System.ServiceModel;
using System.Windows.Forms;
using MelneTra;
using System.Messaging;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;


namespace MelneTra.StatusViewer
{
    public class StatusViewer : UserControl
    {

        private ModuleStatusSvc handler;
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The listener closes with the viewer, not before.
            if (disposing && host != null)
            {
                host.Close();
                host = null;
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // StatusViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Name = "StatusViewer";
            this.Size = new System.Drawing.Size(600, 300);
            this.Load += new System.EventHandler(this.StatusViewer_Load);
            this.SizeChanged += new System.EventHandler(this.StatusViewer_SizeChanged);
            this.ControlRemoved += new System.Windows.Forms.ControlEventHandler(this.StatusViewer_ControlRemoved);
            this.ResumeLayout(false);

        }

        #endregion

        private IContainer components = null;
        private ServiceHost host = null;

        public StatusViewer()
        {
            InitializeComponent();
        }

        private void StatusViewer_Load(object sender, EventArgs e)
        {
            if (!this.DesignMode)
            {
                string statusMQName = ConfigurationManager.AppSettings["statusMQName"];
                if (!MessageQueue.Exists(statusMQName)) MessageQueue.Create(statusMQName);
                try
                {
                    handler = new ModuleStatusSvc();
                    handler.MsgReceived += new EventHandler(this.handler_MsgReceived);
                    string baseMQAddress = ConfigurationManager.AppSettings["baseMQAddress"];
                    // The instance overload of ServiceHost serves every call with this one
                    // handler, so all messages reach the same event subscription.
                    host = new ServiceHost(handler, new Uri[] { new Uri(baseMQAddress) });
                    host.Open();
                }
                catch (Exception ex)
                {
                    EventLog.WriteEntry("MelneTra", "StatusViewer-Error:" + ex.Message);
                    // A host that failed during Open is aborted, not closed, and the null stops
                    // Dispose from touching it later.
                    if (host != null) host.Abort();
                    host = null;
                }
            }
        }

        private void handler_MsgReceived(object sender, EventArgs e)
        {
            // Mono's WCF calls on its own thread, not the UI thread that opened the host: the
            // tiles are made and changed on the UI thread.
            if (this.InvokeRequired)
            {
                // Invoke blocks the service thread while this same handler reruns on the UI
                // thread, where InvokeRequired is false.
                this.Invoke(new EventHandler(handler_MsgReceived), sender, e);
                return;
            }
            // Tiles are matched by control Name, which is set to the sender, and nested controls
            // are searched too; a hidden tile is still found and keeps collecting messages.
            Control[] cArr = this.Controls.Find(((MessageEvent)e).sender, true);
            if (cArr.Length > 0)
            {
                ((StatusWndCtl)cArr[0]).Status = ((MessageEvent)e).msg;
                ((StatusWndCtl)cArr[0]).State = TranslateStateColor(((MessageEvent)e).state);
            }
            else
            {
                // The tile is added before being named and filled, then the grid is rebuilt so it
                // gets a slot.
                StatusWndCtl c = new StatusWndCtl();
                this.Controls.Add(c);
                c.Name = ((MessageEvent)e).sender;
                c.Header = ((MessageEvent)e).sender;
                c.Status = ((MessageEvent)e).msg;
                c.State = TranslateStateColor(((MessageEvent)e).state);
                this.RearrangeControls();
            }
        }

        /// <summary>
        /// Lays tiles out in rows, using the first tile's size as the cell for all of them and as
        /// many columns as fit the viewer's width. Example: width 650 and 200x150 tiles give 3 per
        /// row; 7 tiles need (7+2)/3 = 3 rows, and tile 4 lands at row 1, column 1, location
        /// (200,150).
        /// </summary>
        private void RearrangeControls()
        {
            if (this.Controls.Count > 0)
            {
                int w = this.Controls[0].Width;
                int h = this.Controls[0].Height;
                int ctlsPerRow = this.Width / w;
                if (ctlsPerRow == 0) ctlsPerRow = 1; // at least one column
                for (int row = 0; row < (this.Controls.Count + ctlsPerRow - 1) / ctlsPerRow; row++)
                    for (int col = 0; col < ctlsPerRow && row * ctlsPerRow + col < this.Controls.Count; col++)
                    {
                        this.Controls[row * ctlsPerRow + col].Location = new Point(col * w, row * h);
                    }
            }
        }

        private void StatusViewer_ControlRemoved(object sender, ControlEventArgs e)
        {
            // The other tiles close the gap; the listener stays open for later messages.
            RearrangeControls();
        }

        private Color TranslateStateColor(StateIndicator state)
        {
            Color result;
            switch (state)
            {
                case StateIndicator.Alarm:
                    result = Color.Red;
                    break;
                case StateIndicator.Idle:
                    result = Color.Yellow;
                    break;
                case StateIndicator.Running:
                    result = Color.Green;
                    break;
                // None, Info and any value outside the enum all show as AliceBlue.
                default:
                    result = Color.AliceBlue;
                    break;
            }
            return result;
        }

        private void StatusViewer_SizeChanged(object sender, EventArgs e)
        {
            if (!this.DesignMode)
                RearrangeControls();
        }

    }
}
