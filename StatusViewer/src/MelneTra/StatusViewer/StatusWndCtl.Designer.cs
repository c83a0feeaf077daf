namespace MelneTra.StatusViewer
{
    partial class StatusWndCtl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListBox listMessages;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem clearAlarmToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem hideDisplayToolStripMenuItem;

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
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.listMessages = new System.Windows.Forms.ListBox();
            this.labelName = new System.Windows.Forms.Label();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.clearAlarmToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hideDisplayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listMessages
            // 
            this.listMessages.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.listMessages.FormattingEnabled = true;
            this.listMessages.Location = new System.Drawing.Point(0, 16);
            this.listMessages.Name = "listMessages";
            this.listMessages.Size = new System.Drawing.Size(200, 134);
            this.listMessages.TabIndex = 0;
            // 
            // labelName
            // 
            this.labelName.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labelName.BackColor = System.Drawing.SystemColors.Control;
            this.labelName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelName.ContextMenuStrip = this.contextMenuStrip1;
            this.labelName.ForeColor = System.Drawing.SystemColors.MenuText;
            this.labelName.Location = new System.Drawing.Point(0, 0);
            this.labelName.MinimumSize = new System.Drawing.Size(20, 15);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(200, 15);
            this.labelName.TabIndex = 1;
            this.labelName.Text = "Name";
            this.labelName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearAlarmToolStripMenuItem,
            this.hideDisplayToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(159, 48);
            // 
            // clearAlarmToolStripMenuItem
            // 
            this.clearAlarmToolStripMenuItem.Name = "clearAlarmToolStripMenuItem";
            this.clearAlarmToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
            this.clearAlarmToolStripMenuItem.Text = "Clear Alarm";
            this.clearAlarmToolStripMenuItem.Click += new System.EventHandler(this.clearAlarmToolStripMenuItem_Click);
            // 
            // hideDisplayToolStripMenuItem
            // 
            this.hideDisplayToolStripMenuItem.Name = "hideDisplayToolStripMenuItem";
            this.hideDisplayToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
            this.hideDisplayToolStripMenuItem.Text = "Hide Display";
            this.hideDisplayToolStripMenuItem.Click += new System.EventHandler(this.hideDisplayToolStripMenuItem_Click);
            // 
            // StatusWndCtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.listMessages);
            this.Name = "StatusWndCtl";
            this.Size = new System.Drawing.Size(200, 150);
            this.Resize += new System.EventHandler(this.StatusWndCtl_Resize);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
