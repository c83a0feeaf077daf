namespace MelneTra.Teldero
{
    partial class TelderoEditor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.panelTools = new System.Windows.Forms.Panel();
            this.listWeebits = new System.Windows.Forms.ListBox();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.comboTelderos = new System.Windows.Forms.ComboBox();
            this.buttonOpen = new System.Windows.Forms.Button();
            this.textName = new System.Windows.Forms.TextBox();
            this.textDescription = new System.Windows.Forms.TextBox();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonNew = new System.Windows.Forms.Button();
            this.numericZoom = new System.Windows.Forms.NumericUpDown();
            this.designer = new MelneTra.Teldero.TelderoDesignerCtl();
            this.panelTools.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericZoom)).BeginInit();
            this.SuspendLayout();
            // 
            // panelTools
            // 
            this.panelTools.Controls.Add(this.listWeebits);
            this.panelTools.Controls.Add(this.buttonAdd);
            this.panelTools.Controls.Add(this.comboTelderos);
            this.panelTools.Controls.Add(this.buttonOpen);
            this.panelTools.Controls.Add(this.textName);
            this.panelTools.Controls.Add(this.textDescription);
            this.panelTools.Controls.Add(this.buttonSave);
            this.panelTools.Controls.Add(this.buttonNew);
            this.panelTools.Controls.Add(this.numericZoom);
            this.panelTools.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelTools.Name = "panelTools";
            this.panelTools.Size = new System.Drawing.Size(180, 460);
            // 
            // listWeebits
            // 
            this.listWeebits.Location = new System.Drawing.Point(5, 5);
            this.listWeebits.Name = "listWeebits";
            this.listWeebits.Size = new System.Drawing.Size(170, 160);
            // 
            // buttonAdd
            // 
            this.buttonAdd.Location = new System.Drawing.Point(5, 170);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(170, 23);
            this.buttonAdd.Text = "Add";
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // comboTelderos
            // 
            this.comboTelderos.Location = new System.Drawing.Point(5, 205);
            this.comboTelderos.Name = "comboTelderos";
            this.comboTelderos.Size = new System.Drawing.Size(170, 21);
            // 
            // buttonOpen
            // 
            this.buttonOpen.Location = new System.Drawing.Point(5, 230);
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Size = new System.Drawing.Size(170, 23);
            this.buttonOpen.Text = "Open";
            this.buttonOpen.Click += new System.EventHandler(this.buttonOpen_Click);
            // 
            // textName
            // 
            this.textName.Location = new System.Drawing.Point(5, 265);
            this.textName.Name = "textName";
            this.textName.Size = new System.Drawing.Size(170, 20);
            // 
            // textDescription
            // 
            this.textDescription.Location = new System.Drawing.Point(5, 290);
            this.textDescription.Name = "textDescription";
            this.textDescription.Size = new System.Drawing.Size(170, 20);
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(5, 315);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(80, 23);
            this.buttonSave.Text = "Save";
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonNew
            // 
            this.buttonNew.Location = new System.Drawing.Point(95, 315);
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.Size = new System.Drawing.Size(80, 23);
            this.buttonNew.Text = "New";
            this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
            // 
            // numericZoom
            // 
            this.numericZoom.Location = new System.Drawing.Point(5, 350);
            this.numericZoom.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericZoom.Name = "numericZoom";
            this.numericZoom.Size = new System.Drawing.Size(170, 20);
            this.numericZoom.Value = new decimal(new int[] { 5, 0, 0, 0 });
            this.numericZoom.ValueChanged += new System.EventHandler(this.numericZoom_ValueChanged);
            // 
            // designer
            // 
            this.designer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.designer.Name = "designer";
            // 
            // TelderoEditor
            // 
            this.ClientSize = new System.Drawing.Size(760, 460);
            this.Controls.Add(this.designer);
            this.Controls.Add(this.panelTools);
            this.Name = "TelderoEditor";
            this.Text = "Teldero Editor";
            this.Load += new System.EventHandler(this.TelderoEditor_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TelderoEditor_FormClosed);
            this.panelTools.ResumeLayout(false);
            this.panelTools.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericZoom)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelTools;
        private System.Windows.Forms.ListBox listWeebits;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.ComboBox comboTelderos;
        private System.Windows.Forms.Button buttonOpen;
        private System.Windows.Forms.TextBox textName;
        private System.Windows.Forms.TextBox textDescription;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonNew;
        private System.Windows.Forms.NumericUpDown numericZoom;
        private MelneTra.Teldero.TelderoDesignerCtl designer;
    }
}
