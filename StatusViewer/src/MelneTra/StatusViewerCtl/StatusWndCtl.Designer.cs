namespace MelneTra.StatusViewerCtl
{
    partial class StatusWndCtl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.listMessages = new System.Windows.Forms.ListBox();
            this.labelName = new System.Windows.Forms.Label();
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
            this.labelName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelName.Location = new System.Drawing.Point(3, 0);
            this.labelName.MinimumSize = new System.Drawing.Size(20, 15);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(197, 15);
            this.labelName.TabIndex = 1;
            this.labelName.Text = "Name";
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
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ListBox listMessages;
        private System.Windows.Forms.Label labelName;
    }
}
