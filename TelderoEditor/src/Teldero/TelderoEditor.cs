/*
 * A Windows Forms editor that lists weebits from one service, places them in a designer control,
 * and loads and saves telderos through a second service. On load it fills the weebit list and the
 * teldero names, then subscribes over a duplex channel, so each change notice reruns LoadWeebits
 * on the UI thread through the captured SynchronizationContext. Opening a teldero rebuilds the
 * designer from its recipe, taking each weebit's size and color by name, and saving picks create
 * or update by comparing the name with the last opened one.
 */
using System;
using System.Drawing;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using MelneTra.TelderoData;
using MelneTra.WeebitData;

namespace MelneTra.Teldero
{
    /// <summary>
    /// Lists the weebits of WeebitData, designs a teldero from them and keeps it in TelderoData.
    /// The clients come from the endpoints in the editor's config.
    /// </summary>
    public partial class TelderoEditor : Form
    {
        /// <summary>
        /// Null until Load runs; the callback handler sends dataChanged through it.
        /// </summary>
        public SynchronizationContext context;
        public SendOrPostCallback dataChanged;

        /// <summary>
        /// The "*" name takes the config endpoint for this contract; the channel is made when the
        /// form is constructed.
        /// </summary>
        IWeebitData weebitData = new ChannelFactory<IWeebitData>("*").CreateChannel();
        ITelderoData telderoData = new ChannelFactory<ITelderoData>("*").CreateChannel();
        WeebitDataPubProxy weebitPub;
        /// <summary>
        /// Kept in the same order as listWeebits, so a list index is also an index here.
        /// </summary>
        WeebitData.WeebitData[] weebits;
        // The teldero last opened or saved: saving under its name updates it.
        string openedName;

        public TelderoEditor()
        {
            InitializeComponent();
            // Runs on the UI thread through context, and clears the list and its selection.
            dataChanged = delegate { LoadWeebits(); };
        }

        [STAThread]
        static void Main()
        {
            Application.Run(new TelderoEditor());
        }

        private void TelderoEditor_Load(object sender, EventArgs e)
        {
            // Captured before Subscribe, so a callback finds it already set.
            context = SynchronizationContext.Current;
            LoadWeebits();
            comboTelderos.Items.AddRange(telderoData.GetTelderoNames());
            // The service calls DataChanged back on this handler for as long as the subscription
            // lasts.
            weebitPub = new WeebitDataPubProxy(new InstanceContext(new DataChangedCallbackHandler(this)));
            weebitPub.Subscribe();
        }

        private void TelderoEditor_FormClosed(object sender, FormClosedEventArgs e)
        {
            weebitPub.Unsubscribe();
        }

        private void LoadWeebits()
        {
            weebits = weebitData.GetWeebits();
            listWeebits.Items.Clear();
            foreach (WeebitData.WeebitData weebit in weebits)
                listWeebits.Items.Add(weebit.Name);
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            if (listWeebits.SelectedIndex < 0)
                return;
            WeebitData.WeebitData weebit = weebits[listWeebits.SelectedIndex];
            // Length becomes the width of the SizeF and Width its height; the color is stored as
            // one packed ARGB int.
            designer.AddWeebit(weebit.Name, new SizeF(weebit.Length, weebit.Width), Color.FromArgb(weebit.WeebitColor));
        }

        private void buttonOpen_Click(object sender, EventArgs e)
        {
            OpenTeldero(comboTelderos.Text);
        }

        private void OpenTeldero(string name)
        {
            TelderoData.TelderoData teldero = telderoData.GetTeldero(name);
            if (teldero == null)
            {
                MessageBox.Show("No teldero named '" + name + "'.");
                return;
            }
            designer.Clear();
            foreach (TelderoItem item in teldero.Recipe)
            {
                // The weebit list is current: DataChanged reloads it.
                WeebitData.WeebitData weebit = Array.Find(weebits, w => w.Name == item.WeebitName);
                TelderoDesignerCtl.DesignerItem di = new TelderoDesignerCtl.DesignerItem(item.WeebitName, new SizeF(weebit.Length, weebit.Width), Color.FromArgb(weebit.WeebitColor));
                di.ID = item.ID;
                di.position = new PointF(item.CenterX, item.CenterY);
                di.rotated = item.IsRotated;
                designer.AddDesignerItem(di);
            }
            openedName = textName.Text = teldero.Name;
            textDescription.Text = teldero.Description;
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            TelderoData.TelderoData teldero = new TelderoData.TelderoData();
            teldero.Name = textName.Text;
            teldero.Description = textDescription.Text;
            teldero.Recipe = designer.GetDesign();
            // A rename counts as new: opening "A", renaming it to "B" and saving creates "B" and
            // leaves "A" as it was.
            bool isNew = teldero.Name != openedName;
            if (!(isNew ? telderoData.NewTeldero(teldero) : telderoData.UpdateTeldero(teldero)))
                MessageBox.Show("Saving teldero '" + teldero.Name + "' failed.");
            else if (isNew)
            {
                // Opened again, so the items carry the IDs that TelderoData gave them.
                comboTelderos.Items.Add(teldero.Name);
                OpenTeldero(teldero.Name);
            }
        }

        private void buttonNew_Click(object sender, EventArgs e)
        {
            designer.Clear();
            // With no opened name, the next save creates a teldero whatever name is typed.
            openedName = null;
        }

        private void numericZoom_ValueChanged(object sender, EventArgs e)
        {
            designer.SetZoom((float)numericZoom.Value);
        }
    }
}
