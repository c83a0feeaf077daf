/*
 * UI tests of the recipe editor form and its designer control, run on the shared UI thread. They
 * save a design through the editor and open it again through the data services, and reload the
 * part list when weebit data changes. They also test the designer's drag, pin and rotate rules by
 * calling its private mouse and menu handlers by reflection.
 */
extern alias teldero;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MelneTra.Teldero;
using MelneTra.WeebitData;
using teldero::MelneTra.TelderoData;
using Xunit;

namespace MelneTra.Tests
{
    [Collection("system")]
    public class TelderoEditorTests
    {
        public TelderoEditorTests(SystemFixture system)
        {
        }

        /// <summary>
        /// PerformClick on the private button field raises its Click handler as a user's click
        /// would.
        /// </summary>
        static void Click(object form, string button)
        {
            SystemFixture.Field<Button>(form, button).PerformClick();
        }

        [Fact]
        public void SavesADesignAndOpensItAgain()
        {
            // The weebit is created before the form, so "plate" can be selected as soon as the
            // editor is shown.
            IWeebitData weebits = SystemFixture.Client<IWeebitData>();
            weebits.NewWeebit(new WeebitData.WeebitData { Name = "plate", Length = 4, Width = 2, WeebitColor = Color.Blue.ToArgb(), Type = WeebitType.Standard });
            SystemFixture.OnUiThread(() =>
            {
                TelderoEditor editor = new TelderoEditor();
                editor.Show();
                ListBox list = SystemFixture.Field<ListBox>(editor, "listWeebits");
                TelderoDesignerCtl designer = SystemFixture.Field<TelderoDesignerCtl>(editor, "designer");
                list.SelectedItem = "plate";
                Click(editor, "buttonAdd");
                // Two adds of the selected weebit give two items in the design.
                Click(editor, "buttonAdd");
                SystemFixture.Field<TextBox>(editor, "textName").Text = "edited";
                SystemFixture.Field<TextBox>(editor, "textDescription").Text = "two plates";
                Click(editor, "buttonSave");

                // The recipe is read back through a separate client, so the save must have reached
                // the data service.
                TelderoData saved = SystemFixture.Client<ITelderoData>().GetTeldero("edited");
                Assert.Equal("two plates", saved.Description);
                Assert.Equal(new[] { "plate", "plate" }, saved.Recipe.Select(i => i.WeebitName));

                Click(editor, "buttonNew");
                // New leaves the designer with an empty design.
                Assert.Empty(designer.GetDesign());
                SystemFixture.Field<ComboBox>(editor, "comboTelderos").Text = "edited";
                Click(editor, "buttonOpen");
                // ID and centre are compared item by item in order, so the reopened design matches
                // the saved recipe.
                Assert.Equal(saved.Recipe.Select(i => i.ID + "@" + i.CenterX + "," + i.CenterY), designer.GetDesign().Select(i => i.ID + "@" + i.CenterX + "," + i.CenterY));

                // Saved again under the opened name, the recipe is updated.
                SystemFixture.Field<TextBox>(editor, "textDescription").Text = "changed";
                Click(editor, "buttonSave");
                Assert.Equal("changed", SystemFixture.Client<ITelderoData>().GetTeldero("edited").Description);
                editor.Close();
            });
        }

        [Fact]
        public void ReloadsTheWeebitListWhenWeebitDataChanges()
        {
            SystemFixture.OnUiThread(() =>
            {
                TelderoEditor editor = new TelderoEditor();
                editor.Show();
                ListBox list = SystemFixture.Field<ListBox>(editor, "listWeebits");
                Assert.DoesNotContain("bolt", list.Items.Cast<string>());
                // The weebit is added through another client, not the editor, and the wait of up
                // to 30 s checks that the editor picks up a change it did not make.
                SystemFixture.Client<IWeebitData>().NewWeebit(new WeebitData.WeebitData { Name = "bolt", Length = 1, Width = 1, Type = WeebitType.Standard });
                Assert.True(SystemFixture.WaitFor(() => list.Items.Contains("bolt")));
                editor.Close();
            });
        }

        static void Mouse(TelderoDesignerCtl designer, string handler, MouseButtons button, int x, int y)
        {
            // The private handler is invoked directly, with the designer as sender and a one-click
            // MouseEventArgs at pixel (x, y).
            SystemFixture.Call(designer, handler, designer, new MouseEventArgs(button, 1, x, y, 0));
        }

        [Fact]
        public void DesignerKeepsDragsInsideAndOffPinnedItemsAndPinnedItemsUnrotated()
        {
            SystemFixture.OnUiThread(() =>
            {
                TelderoDesignerCtl designer = new TelderoDesignerCtl { Size = new Size(400, 300) };
                Form form = new Form();
                form.Controls.Add(designer);
                form.Show();
                // 4 x 2 at zoom 10: the item covers (0,0)-(40,20).
                designer.AddWeebit("free", new SizeF(4, 2), Color.Red);
                TelderoDesignerCtl.DesignerItem pinned = new TelderoDesignerCtl.DesignerItem("pinned", new SizeF(4, 2), Color.Blue);
                // At zoom 10 this puts the pinned item where the right click at (120, 10) below
                // falls on it.
                pinned.position = new PointF(12, 1);
                designer.AddDesignerItem(pinned);

                Mouse(designer, "pictureBox1_MouseDown", MouseButtons.Left, 10, 10);
                Mouse(designer, "pictureBox1_MouseMove", MouseButtons.Left, 60, 60);
                Mouse(designer, "pictureBox1_MouseMove", MouseButtons.Left, -100, -100);
                Mouse(designer, "pictureBox1_MouseUp", MouseButtons.Left, -100, -100);
                // The drag ended far above and left, yet the centre is (2, 1), the smallest centre
                // at which a 4 x 2 item stays whole inside the control, i.e. at pixels
                // (0,0)-(40,20).
                Assert.Equal(new PointF(2, 1), Position(designer, "free"));

                // Pinned from its menu, the second item blocks a drag onto it.
                Mouse(designer, "pictureBox1_MouseDown", MouseButtons.Right, 120, 10);
                SystemFixture.Call(designer, "pinToolStripMenuItem_Click", designer, System.EventArgs.Empty);
                Mouse(designer, "pictureBox1_MouseDown", MouseButtons.Left, 10, 10);
                Mouse(designer, "pictureBox1_MouseMove", MouseButtons.Left, 80, 10);
                Mouse(designer, "pictureBox1_MouseUp", MouseButtons.Left, 80, 10);
                // Moving 70 pixels right would bring the free item's centre from pixel (20, 10) to
                // (90, 10) and onto the pinned item, so it stays at (2, 1).
                Assert.Equal(new PointF(2, 1), Position(designer, "free"));

                SystemFixture.Call(designer, "rotateToolStripMenuItem_Click", designer, System.EventArgs.Empty);
                // Rotate acts on the right-clicked item, index 1; while that item is pinned
                // IsRotated stays false, and after unpinning the same call sets it.
                Assert.False(designer.GetDesign()[1].IsRotated);
                SystemFixture.Call(designer, "unpinToolStripMenuItem_Click", designer, System.EventArgs.Empty);
                SystemFixture.Call(designer, "rotateToolStripMenuItem_Click", designer, System.EventArgs.Empty);
                Assert.True(designer.GetDesign()[1].IsRotated);
                form.Close();
            });
        }

        static PointF Position(TelderoDesignerCtl designer, string name)
        {
            // Single throws unless exactly one item carries the name, so the test fails on a lost
            // or doubled item.
            TelderoItem item = designer.GetDesign().Single(i => i.WeebitName == name);
            return new PointF(item.CenterX, item.CenterY);
        }
    }
}
