/*
 * Shows one sender as a tile. The viewer writes the header text, header colour and new messages
 * through write-only properties. The header's context menu resets the colour or hides the tile.
 */
using System;
using System.Windows.Forms;
using MelneTra;

namespace MelneTra.StatusViewer
{
    public partial class StatusWndCtl : UserControl
    {
        public StatusWndCtl()
        {
            InitializeComponent();
        }

        public string Header
        {
            set { labelName.Text = value; }
        }

        public System.Drawing.Color State
        {
            set { labelName.BackColor = value; }
        }

        public string Status
        {
            set {
                this.listMessages.Items.Add(value);
                // Keeps only the newest 100 lines: the 101st add pushes the count to 101 and drops
                // the oldest.
                if (listMessages.Items.Count > 100)
                    listMessages.Items.RemoveAt(0);
            }
        }

        private void StatusWndCtl_Resize(object sender, EventArgs e)
        {
            labelName.Width = this.Width;
            listMessages.Width = this.Width;
            listMessages.Height = this.Height - labelName.Height;
        }

        private void clearAlarmToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Back to the header colour the designer gives.
            labelName.BackColor = System.Drawing.SystemColors.Control;
        }

        private void hideDisplayToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Hiding leaves the tile in the viewer's Controls, so no reflow runs and its grid slot
            // stays taken.
            this.Hide();
        }
    }
}
