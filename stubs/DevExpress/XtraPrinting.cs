// Stand-in for DevExpress.XtraPrinting and DevExpress.XtraPrintingLinks (DevExpress WinForms, the
// vendor's library, not available here). The vendor's document engine is not rebuilt: a
// CompositeLink's CreateDocument collects, in the order of its Links, the text bricks each Link's
// CreateDetailHeaderArea / CreateDetailFooterArea handlers draw and a copy of the table of each
// PrintableComponentLink's Component (a grid, pivot or chart stand-in); ShowPreviewDialog shows
// them in a modal window, the tables as read-only DataGridViews. It does not print on paper.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.StandIns;
using DevExpress.Utils;

namespace DevExpress.XtraPrinting
{
    [Flags]
    public enum BorderSide
    {
        None = 0
    }

    /// <summary>A text box on the page.</summary>
    public class TextBrick
    {
        public TextBrick(BorderSide sides, float borderWidth, Color borderColor, Color backColor, Color foreColor)
        {
            Sides = sides;
            BorderWidth = borderWidth;
            BorderColor = borderColor;
            BackColor = backColor;
            ForeColor = foreColor;
        }

        internal BorderSide Sides { get; private set; }
        internal float BorderWidth { get; private set; }
        internal Color BorderColor { get; private set; }
        internal Color BackColor { get; private set; }
        internal Color ForeColor { get; private set; }

        public string Text { get; set; }
        public HorzAlignment HorzAlignment { get; set; }
        public RectangleF Rect { get; set; }
        public Font Font { get; set; }
    }

    /// <summary>Records the bricks an area handler draws.</summary>
    public class BrickGraphics
    {
        internal readonly List<TextBrick> Bricks = new List<TextBrick>();

        internal BrickGraphics()
        {
        }

        public TextBrick DrawBrick(TextBrick brick)
        {
            Bricks.Add(brick);
            return brick;
        }

        public TextBrick DrawBrick(TextBrick brick, RectangleF rect)
        {
            brick.Rect = rect;
            return DrawBrick(brick);
        }
    }

    public class CreateAreaEventArgs : EventArgs
    {
        internal CreateAreaEventArgs(BrickGraphics graph)
        {
            Graph = graph;
        }

        public BrickGraphics Graph { get; private set; }
    }

    public delegate void CreateAreaEventHandler(object sender, CreateAreaEventArgs e);

    public class PrintingSystem
    {
    }

    /// <summary>A part of a document whose header and footer areas are drawn by event handlers.</summary>
    public class Link
    {
        public event CreateAreaEventHandler CreateDetailHeaderArea;
        public event CreateAreaEventHandler CreateDetailFooterArea;

        internal BrickGraphics CreateHeader()
        {
            return Raise(CreateDetailHeaderArea);
        }

        internal BrickGraphics CreateFooter()
        {
            return Raise(CreateDetailFooterArea);
        }

        private BrickGraphics Raise(CreateAreaEventHandler handler)
        {
            BrickGraphics graph = new BrickGraphics();
            if (handler != null) handler(this, new CreateAreaEventArgs(graph));
            return graph;
        }
    }

    /// <summary>A link that prints a control: its table is shown in the preview.</summary>
    public class PrintableComponentLink : Link
    {
        public IComponent Component { get; set; }

        public bool Landscape { get; set; }
    }

    /// <summary>Paints recorded text bricks.</summary>
    internal class BrickPanel : Control
    {
        private readonly List<TextBrick> _bricks;

        internal BrickPanel(List<TextBrick> bricks)
        {
            _bricks = bricks;
            DoubleBuffered = true;
            BackColor = Color.White;
            RectangleF all = bricks.Select(b => b.Rect).Aggregate(RectangleF.Union);
            Size = new Size((int)Math.Ceiling(all.Right) + 4, (int)Math.Ceiling(all.Bottom) + 4);
        }

        internal static bool IsEmpty(BrickGraphics g)
        {
            return g.Bricks.Count == 0;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (TextBrick b in _bricks)
            {
                Rectangle r = Rectangle.Round(b.Rect);
                using (SolidBrush back = new SolidBrush(b.BackColor))
                    e.Graphics.FillRectangle(back, r);
                if (b.Sides != BorderSide.None && b.BorderWidth > 0)
                    using (Pen pen = new Pen(b.BorderColor, b.BorderWidth))
                        e.Graphics.DrawRectangle(pen, r);
                TextFormatFlags flags = TextFormatFlags.WordBreak | TextFormatFlags.Top
                    | (b.HorzAlignment == HorzAlignment.Center ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left);
                TextRenderer.DrawText(e.Graphics, b.Text ?? "", b.Font ?? Font, r, b.ForeColor, flags);
            }
        }
    }
}

namespace DevExpress.XtraPrintingLinks
{
    using DevExpress.XtraPrinting;

    /// <summary>A document made of several links, shown in a preview window.</summary>
    public class CompositeLink
    {
        public CompositeLink(PrintingSystem printingSystem)
        {
            PrintingSystem = printingSystem;
            Links = new List<Link>();
        }

        internal PrintingSystem PrintingSystem { get; private set; }

        // The parts of the document in order: BrickGraphics, DataTable or text.
        private List<object> _document;

        public List<Link> Links { get; private set; }

        public bool Landscape { get; set; }

        /// <summary>No custom paper size is set (Size.Empty, as in DevExpress).</summary>
        public Size CustomPaperSize
        {
            get { return Size.Empty; }
        }

        /// <summary>Builds the document: raises each link's area events (recording their bricks)
        /// and takes a copy of each component's table, in the order of Links.</summary>
        public void CreateDocument()
        {
            _document = new List<object>();
            foreach (Link link in Links)
            {
                _document.Add(link.CreateHeader());
                PrintableComponentLink component = link as PrintableComponentLink;
                if (component != null && component.Component != null)
                {
                    IPrintTable source = component.Component as IPrintTable;
                    _document.Add(source != null ? (object)source.GetPrintTable() : component.Component.ToString());
                }
                _document.Add(link.CreateFooter());
            }
        }

        /// <summary>A modal window showing the document (made now if CreateDocument was not
        /// called): the bricks, and each component's table as a read-only grid.</summary>
        public void ShowPreviewDialog()
        {
            if (_document == null) CreateDocument();
            TableLayoutPanel page = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, BackColor = Color.White, AutoScroll = true };
            page.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            int tables = _document.Count(p => !(p is BrickGraphics));
            foreach (object part in _document)
            {
                BrickGraphics bricks = part as BrickGraphics;
                if (bricks != null)
                {
                    AddBricks(page, bricks);
                    continue;
                }
                Control view = part is DataTable
                    ? (Control)Previews.ReadOnlyTable(part)
                    : new Label { Text = (string)part, AutoSize = true };
                view.Dock = DockStyle.Fill;
                page.RowStyles.Add(new RowStyle(SizeType.Percent, 100f / tables));
                page.Controls.Add(view);
            }
            _document = null;
            using (Form f = new Form())
            {
                f.Text = "Xem trước khi in" + (Landscape ? " (khổ ngang)" : "");
                f.ClientSize = new Size(1000, 700);
                f.StartPosition = FormStartPosition.CenterScreen;
                f.Controls.Add(page);
                f.ShowDialog();
            }
        }

        private static void AddBricks(TableLayoutPanel page, BrickGraphics graph)
        {
            if (BrickPanel.IsEmpty(graph)) return;
            page.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            page.Controls.Add(new BrickPanel(graph.Bricks));
        }
    }
}
