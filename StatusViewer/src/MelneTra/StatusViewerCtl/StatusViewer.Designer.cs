namespace MelneTra.StatusViewerCtl
{
    partial class StatusViewer
    {
        private System.ComponentModel.IContainer components = null;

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

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "StatusViewer";
            this.Size = new System.Drawing.Size(600, 300);
            this.Load += new System.EventHandler(this.StatusViewer_Load);
            this.SizeChanged += new System.EventHandler(this.StatusViewer_SizeChanged);
            this.ControlRemoved += new System.Windows.Forms.ControlEventHandler(this.StatusViewer_ControlRemoved);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
