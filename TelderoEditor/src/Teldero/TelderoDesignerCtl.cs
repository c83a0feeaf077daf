/*
 * Lets the user lay out named rectangles on a zoomable canvas and exports the layout as
 * TelderoItem records. Items are held in model units as a center position and a size, and
 * GetScreenItemRect multiplies them by zoomFactor to get the pixel rectangle that painting, hit
 * testing and dragging all share. A left press on an unpinned item makes it selectedItem, mouse
 * moves drag it through MoveSelected, and any button release clears it. A right press records
 * contextItem as the target of the Pin, Unpin and Rotate menu commands. Each state change
 * invalidates the picture box so that pictureBox1_Paint redraws every item.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MelneTra.TelderoData;

namespace MelneTra.Teldero
{
    public partial class TelderoDesignerCtl : UserControl
    {
        public TelderoDesignerCtl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// One canvas item in model units: position is its center and size is its unrotated width
        /// and height, which rotated swaps when the screen rectangle is built; pinned items cannot
        /// be dragged or rotated and block other items being dragged.
        /// </summary>
        public class DesignerItem
        {
            String name;
            int id;
            SizeF size;
            Color color;
            public PointF position;
            
            public bool rotated;
            public bool isPinned;

            public DesignerItem(String name, SizeF size, Color color)
            {
                this.name = name;
                this.size = size;
                this.color = color;
            }

            /// <summary>
            /// The constructor does not set the id, so it stays 0 until assigned; GetDesign copies
            /// it into the export.
            /// </summary>
            public int ID
            {
                get { return id; }
                set { id = value; }
            }
            
            public String ItemName
            {
                get { return name; }
            }

            public SizeF ItemSize
            {
                get { return size; }
            }

            public Color ItemColor
            {
                get { return color; }
            }

        }

        // Zoom Factor.
        private const int ZF = 2;

        /// <summary>
        /// Pixels per model unit; the starting value of 10 equals what SetZoom(5) would produce.
        /// </summary>
        float zoomFactor = 10;
        List<DesignerItem> telderoItems = new List<DesignerItem>();
        DesignerItem selectedItem = null;
        DesignerItem contextItem = null;
        /// <summary>
        /// Last accepted mouse position in control pixels during a drag; MoveSelected measures each
        /// move from here.
        /// </summary>
        PointF cursorPosition = new PointF();

        public void AddWeebit(String name, SizeF size, Color color)
        {
            DesignerItem di = new DesignerItem(name,size,color);
            // Centering at half the size puts the item's top-left corner at the canvas origin,
            // e.g. a 4 by 2 item gets center (2, 1).
            di.position = new PointF(size.Width/2, size.Height/2);
            telderoItems.Add(di);
            pictureBox1.Invalidate();
        }

        public void AddDesignerItem(DesignerItem di)
        {
            telderoItems.Add(di);
            pictureBox1.Invalidate();
        }

        /// <summary>
        /// Exports center, name, rotation and ID in list order; size, color and pinned state are
        /// not carried over.
        /// </summary>
        public TelderoItem[] GetDesign()
        {
            List<TelderoItem> items = new List<TelderoItem>();
            foreach (DesignerItem i in telderoItems)
            {
                TelderoItem web = new TelderoItem();
                web.CenterX = i.position.X;
                web.CenterY = i.position.Y;
                web.WeebitName = i.ItemName;
                web.IsRotated = i.rotated;
                web.ID = i.ID;
                items.Add(web);
            }
            return items.ToArray();
        }

        public void SetZoom(float zoomVal)
        {
            zoomFactor = zoomVal*ZF;
            pictureBox1.Invalidate();
        }

        public void Clear()
        {
            telderoItems.Clear();
            pictureBox1.Invalidate();
        }

        #region EventHandlers

        /// <summary>
        /// For a right press, contextItem is reset first so a press on empty canvas leaves no stale
        /// target, and the menu only appears over an item; a left press on a pinned item is
        /// ignored.
        /// </summary>
        private void pictureBox1_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                contextItem = null;
                DesignerItem di;
                if (IsItemAtPoint(new PointF(e.X, e.Y), out di))
                {
                    contextMenuStrip1.Show(this, new Point(e.X, e.Y));
                    contextItem = di;
                }
            }
            else if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                DesignerItem di;
                if (IsItemAtPoint(new PointF(e.X, e.Y), out di))
                {
                    if (!di.isPinned)
                    {
                        selectedItem = di;
                        cursorPosition = new PointF(e.X, e.Y);
                        pictureBox1.Invalidate();
                    }
                }
            } 
        }

        private void pictureBox1_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left && selectedItem != null)
            {
                MoveSelected(new PointF(e.X, e.Y));
            }
        }

        private void pictureBox1_MouseUp(object sender, MouseEventArgs e)
        {
            // Ends any drag on release of any button and repaints so the selected item's cross
            // hatch goes away.
            selectedItem = null;
            pictureBox1.Invalidate();
        }

        private void pinToolStripMenuItem_Click(object sender, EventArgs e)
        {
            contextItem.isPinned = true;
            pictureBox1.Invalidate();
        }

        private void unpinToolStripMenuItem_Click(object sender, EventArgs e)
        {
            contextItem.isPinned = false;
            pictureBox1.Invalidate();
        }

        /// <summary>
        /// Pinned items keep their orientation; the command does nothing for them.
        /// </summary>
        private void rotateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!contextItem.isPinned)
            {
                contextItem.rotated = !contextItem.rotated;
                pictureBox1.Invalidate();
            }
        }

        private void TelderoDesignerCtl_Paint(object sender, PaintEventArgs e)
        {
        }

        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            // The brushes, font and formats are disposed after use, so repaints hold no GDI handles.
            using (SolidBrush br = new SolidBrush(Color.Black))
            using (Font fnt = new Font("Arial", 8))
            foreach (DesignerItem di in telderoItems)
            using (StringFormat format = new StringFormat())
            {
                // Vertical text makes the label follow the rectangle whose width and height were
                // swapped for rotation.
                if (di.rotated)
                {
                    format.FormatFlags = StringFormatFlags.DirectionVertical;
                }
                RectangleF rect = GetScreenItemRect(di);
                
                // Measuring inside the item's rectangle with the same format gives the label size
                // used below to center it.
                SizeF s = e.Graphics.MeasureString(di.ItemName, fnt,new SizeF(rect.Width,rect.Height),format);
                    
                Brush fill;
                // The pinned hatch takes precedence over the selected cross hatch; any other item
                // is filled solid in its own color.
                if (di.isPinned)
                    fill = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal,Color.Black, di.ItemColor);
                else
                {
                    if (selectedItem != null && selectedItem == di)
                        fill = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.Cross, Color.Black, di.ItemColor);
                    else
                        fill = new SolidBrush(di.ItemColor);
                }
                using (fill)
                    e.Graphics.FillRectangle(fill, rect.Left, rect.Top, rect.Width, rect.Height);
                e.Graphics.DrawString(di.ItemName, fnt, br, rect.Left+(rect.Width-s.Width)/2, rect.Top+(rect.Height-s.Height)/2,format);
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Moves the dragged item by the mouse delta since cursorPosition, clamped so its left and
        /// top edges stay at or above zero. Example: left edge 30, cursor X 35, mouse moves to X 0;
        /// the delta of -35 is clamped to -30 and the edge lands on 0.
        /// </summary>
        private void MoveSelected(PointF pt)
        {
            float ptDifX=pt.X-cursorPosition.X;
            float ptDifY=pt.Y-cursorPosition.Y;
            RectangleF rect = GetScreenItemRect(selectedItem);
            if(rect.Left + ptDifX <0)
                ptDifX = -rect.Left; 
            if(rect.Top + ptDifY <0)
                ptDifY = -rect.Top;
            float tmpLeft = rect.Left;
            float tmpTop = rect.Top;
            rect.Offset(ptDifX, ptDifY);

            // Only pinned items are tested, so overlapping unpinned items is allowed; the dragged
            // item is never pinned because MouseDown does not select pinned ones.
            bool isIntersection = false;
            foreach (DesignerItem di in telderoItems)
            {
                if (di.isPinned)
                {
                    RectangleF intRect = GetScreenItemRect(di);
                    if (intRect.IntersectsWith(rect))
                    {
                        isIntersection = true;
                        break;
                    }
                }
            }

            if (!isIntersection)
            {
                tmpLeft = rect.Left;
                tmpTop = rect.Top;
                cursorPosition = pt;
            }
            else
            {
                // On a collision the old left and top are kept and the system cursor is pulled
                // back to the last accepted position, converted to screen coordinates, so the
                // pointer stays on the item.
                this.Cursor = new System.Windows.Forms.Cursor(System.Windows.Forms.Cursor.Current.Handle);
                System.Windows.Forms.Cursor.Position = this.PointToScreen(new Point((int)(cursorPosition.X), (int)(cursorPosition.Y)));
            }

            // Turns the accepted top-left back into a center and divides by the zoom; e.g. left 0,
            // width 40 and zoom 10 give model center X 2.
            tmpLeft += (rect.Width / 2);
            tmpTop += (rect.Height / 2);

            selectedItem.position = new PointF(tmpLeft / zoomFactor, tmpTop / zoomFactor);
            pictureBox1.Invalidate();
        }

        /// <summary>
        /// Converts center and size to a pixel rectangle, swapping width and height when rotated.
        /// Example: size 4 by 2, center (5, 3), zoom 10 gives left 30, top 20, 40 by 20; rotated it
        /// gives left 40, top 10, 20 by 40.
        /// </summary>
        private RectangleF GetScreenItemRect(DesignerItem di)
        {
            float width;
            float height;
            float Left;
            float Top;
            if (di.rotated)
            {
                Left = (di.position.X - di.ItemSize.Height / 2) * zoomFactor;
                Top = (di.position.Y - di.ItemSize.Width / 2) * zoomFactor;
                width = di.ItemSize.Height * zoomFactor;
                height = di.ItemSize.Width * zoomFactor;
            }
            else
            {
                Left = (di.position.X - di.ItemSize.Width / 2) * zoomFactor;
                Top = (di.position.Y - di.ItemSize.Height / 2) * zoomFactor;
                width = di.ItemSize.Width * zoomFactor;
                height = di.ItemSize.Height * zoomFactor;
            }

            return new RectangleF(Left, Top, width, height);
        }

        /// <summary>
        /// Returns the first item in list order whose rectangle contains the point; painting also
        /// goes in list order, so a later item drawn over it on screen is not the one picked.
        /// </summary>
        private bool IsItemAtPoint(PointF pt, out DesignerItem item)
        {
            bool found = false;
            item = null;
            foreach (DesignerItem di in telderoItems)
            {
                RectangleF r = GetScreenItemRect(di);
                if (r.Contains(pt))
                {
                    item = di;
                    found = true;
                    break;
                }
            }
            return found;
        }

        #endregion

    }
}
