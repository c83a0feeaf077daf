using System;
using System.Windows.Forms;

namespace MelneTra.Examples
{
    /// <summary>
    /// Example: shows the status messages of the modules in a StatusViewer.
    /// </summary>
    public class StatusMonitor : Form
    {
        public StatusMonitor()
        {
            Text = "MelneTra Status";
            ClientSize = new System.Drawing.Size(620, 320);
            Controls.Add(new MelneTra.StatusViewer.StatusViewer { Dock = DockStyle.Fill });
        }

        [STAThread]
        static void Main()
        {
            Application.Run(new StatusMonitor());
        }
    }
}
