// Stand-in for DevExpress XtraTreeList and the scheduler's resources tree: a tree of bound rows
// drawn as a grid of the visible columns, with selection and dragging of nodes by the mouse.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraScheduler;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public enum TreeListDragNodesMode { Advanced }

    public class TreeList : Control, ISupportInitialize
    {
        private readonly TreeListNodes nodes = new TreeListNodes();
        private TreeListNode pressed;
        private Point pressPoint;
        private bool dragging;
        private bool keepSelection;

        public TreeList()
        {
            DoubleBuffered = true;
            BackColor = Color.White;
        }

        public List<TreeListColumn> Columns { get; } = new List<TreeListColumn>();

        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();

        public TreeListDragNodesMode DragNodesMode { get; set; }

        public object MenuManager { get; set; }

        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();

        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();

        public TreeListMultiSelection Selection { get; } = new TreeListMultiSelection();

        public event BeforeDragNodeEventHandler BeforeDragNode;

        public event NodeEventHandler AfterDragNode;

        public event GetCustomNodeCellEditEventHandler CustomNodeCellEdit;

        public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        internal virtual int HeaderHeight => SchedulerControl.RowHeight;

        /// <summary>All nodes top-down, as they are drawn: every node is expanded.</summary>
        internal List<TreeListNode> VisibleNodes => Flatten(nodes).ToList();

        private static IEnumerable<TreeListNode> Flatten(IEnumerable<TreeListNode> level) =>
            level.SelectMany(node => new[] { node }.Concat(Flatten(node.Nodes)));

        /// <summary>Rebuilds the nodes: a row whose parent id is null or matches no row's id is a root.</summary>
        internal void Populate(IEnumerable<object> rows, string idField, string parentField)
        {
            nodes.Clear();
            Selection.Clear();
            List<TreeListNode> all = rows.Select(row => new TreeListNode(this, row)).ToList();
            var byId = new Dictionary<object, TreeListNode>();

            foreach (TreeListNode node in all)
            {
                object id = node.GetValue(idField);
                if (id != null && !byId.ContainsKey(id))
                    byId.Add(id, node);
            }

            foreach (TreeListNode node in all)
            {
                object parentId = node.GetValue(parentField);
                Attach(node, parentId != null && byId.TryGetValue(parentId, out TreeListNode parent) && parent != node ? parent : null);
            }

            Invalidate();
        }

        private void Attach(TreeListNode node, TreeListNode parent)
        {
            (node.ParentNode?.Nodes ?? nodes).Remove(node);
            (parent?.Nodes ?? nodes).Add(node);
            node.ParentNode = parent;
        }

        private TreeListNode NodeAt(Point point)
        {
            List<TreeListNode> visible = VisibleNodes;
            // This stub has no scrolling, so rows past the control's height are never shown or
            // hit; DevExpress scrolls the tree instead.
            int index = point.Y < HeaderHeight ? -1 : (point.Y - HeaderHeight) / SchedulerControl.RowHeight;
            return index >= 0 && index < visible.Count ? visible[index] : null;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics graphics = e.Graphics;
            List<TreeListColumn> columns = Columns.Where(column => column.Visible).OrderBy(column => column.VisibleIndex).ToList();

            int x = 0;
            foreach (TreeListColumn column in columns)
            {
                var header = new Rectangle(x, 0, column.Width, HeaderHeight);
                graphics.FillRectangle(SystemBrushes.Control, header);
                graphics.DrawRectangle(SystemPens.ControlDark, header);
                TextRenderer.DrawText(graphics, column.Caption, Font, header, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                x += column.Width;
            }

            int y = HeaderHeight;
            foreach (TreeListNode node in VisibleNodes)
            {
                x = 0;
                foreach (TreeListColumn column in columns)
                {
                    var bounds = new Rectangle(x, y, column.Width, SchedulerControl.RowHeight);
                    var edit = new GetCustomNodeCellEditEventArgs(column, node);
                    CustomNodeCellEdit?.Invoke(this, edit);
                    var appearance = new AppearanceObject
                    {
                        BackColor = node.Selected ? SystemColors.Highlight : BackColor,
                        ForeColor = node.Selected ? SystemColors.HighlightText : ForeColor
                    };
                    // These arguments have no Handled flag, so a handler can only change the
                    // appearance and the stub still draws the cell itself; in DevExpress, a
                    // handler that sets e.Handled draws the cell on its own.
                    CustomDrawNodeCell?.Invoke(this, new CustomDrawNodeCellEventArgs(column, node, bounds, appearance));

                    using (var brush = new SolidBrush(appearance.BackColor))
                        graphics.FillRectangle(brush, bounds);
                    object value = node.GetValue(column);
                    if (edit.RepositoryItem is RepositoryItemCheckEdit)
                    {
                        ControlPaint.DrawCheckBox(graphics, bounds.X + (bounds.Width - 14) / 2, bounds.Y + 3, 14, 14, true.Equals(value) ? ButtonState.Checked : ButtonState.Normal);
                    }
                    else
                    {
                        int indent = column == columns[0] ? node.Level * 16 : 0;
                        var text = new Rectangle(bounds.X + indent, bounds.Y, bounds.Width - indent, bounds.Height);
                        TextRenderer.DrawText(graphics, Convert.ToString(value), Font, text, appearance.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                    }
                    graphics.DrawRectangle(Pens.Gainsboro, bounds);
                    x += column.Width;
                }
                y += SchedulerControl.RowHeight;
            }
        }

        /// <summary>
        /// Selects the node under the mouse; Ctrl adds it to the selection. A node that is already
        /// selected keeps the selection, so that it can be dragged with its siblings.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            pressed = NodeAt(e.Location);
            pressPoint = e.Location;
            dragging = keepSelection = false;

            if (pressed == null)
                return;

            if (OptionsSelection.MultiSelect && (ModifierKeys & Keys.Control) != 0)
            {
                if (!Selection.Remove(pressed))
                    Selection.Add(pressed);
            }
            else if (pressed.Selected)
            {
                keepSelection = true;
            }
            else
            {
                Selection.Clear();
                Selection.Add(pressed);
            }

            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Size slack = SystemInformation.DragSize;

            if (pressed == null || dragging || e.Button != MouseButtons.Left || !OptionsBehavior.DragNodes ||
                (Math.Abs(e.X - pressPoint.X) <= slack.Width && Math.Abs(e.Y - pressPoint.Y) <= slack.Height))
                return;

            var before = new BeforeDragNodeEventArgs(pressed);
            BeforeDragNode?.Invoke(this, before);
            dragging = before.CanDrag;
            if (!dragging)
                pressed = null;
        }

        /// <summary>
        /// Ends a drag: the node becomes a child of a root target, or a sibling of a deeper one.
        /// Without a drag, a press on a selected node selects that node alone.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            TreeListNode node = pressed;
            pressed = null;

            if (dragging)
            {
                dragging = false;
                TreeListNode target = NodeAt(e.Location);
                if (target == null || target == node)
                    return;

                Attach(node, target.Level == 0 ? target : target.ParentNode);
                AfterDragNode?.Invoke(this, new NodeEventArgs(node));
            }
            else if (keepSelection && node != null)
            {
                Selection.Clear();
                Selection.Add(node);
            }

            Invalidate();
        }
    }

    public class TreeListOptionsBehavior
    {
        /// <summary>
        /// Read nowhere in this stub, so a drop always moves the node; in DevExpress, setting it
        /// lets a drop with Ctrl held copy the dragged nodes.
        /// </summary>
        public bool CanCloneNodesOnDrop { get; set; }

        public bool DragNodes { get; set; }

        /// <summary>
        /// Read nowhere in this stub, so no cell can be edited, check boxes included, whatever its
        /// value; in DevExpress, a true value lets users edit cells in place.
        /// </summary>
        public bool Editable { get; set; }
    }

    public class TreeListOptionsSelection
    {
        public bool MultiSelect { get; set; }
    }

    public class TreeListMultiSelection : List<TreeListNode>
    {
    }

    public class NodeEventArgs : EventArgs
    {
        internal NodeEventArgs(TreeListNode node)
        {
            Node = node;
        }

        public TreeListNode Node { get; }
    }

    public delegate void NodeEventHandler(object sender, NodeEventArgs e);

    public class BeforeDragNodeEventArgs : NodeEventArgs
    {
        internal BeforeDragNodeEventArgs(TreeListNode node) : base(node)
        {
        }

        public bool CanDrag { get; set; } = true;
    }

    public delegate void BeforeDragNodeEventHandler(object sender, BeforeDragNodeEventArgs e);

    public class GetCustomNodeCellEditEventArgs : NodeEventArgs
    {
        internal GetCustomNodeCellEditEventArgs(TreeListColumn column, TreeListNode node) : base(node)
        {
            Column = column;
        }

        public TreeListColumn Column { get; }

        public RepositoryItem RepositoryItem { get; set; }
    }

    public delegate void GetCustomNodeCellEditEventHandler(object sender, GetCustomNodeCellEditEventArgs e);

    public class CustomDrawNodeCellEventArgs : NodeEventArgs
    {
        internal CustomDrawNodeCellEventArgs(TreeListColumn column, TreeListNode node, Rectangle bounds, AppearanceObject appearance) : base(node)
        {
            Column = column;
            Bounds = bounds;
            Appearance = appearance;
        }

        public TreeListColumn Column { get; }

        public Rectangle Bounds { get; }

        public AppearanceObject Appearance { get; }
    }

    public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);
}

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumn
    {
        public string Caption { get; set; }

        public string FieldName { get; set; }

        public string Name { get; set; }

        public int Width { get; set; }

        /// <summary>
        /// Visible and VisibleIndex are independent in this stub, and painting shows a column only
        /// when Visible is true. In DevExpress they are linked: a VisibleIndex of -1 hides the
        /// column and a non-negative one shows it.
        /// </summary>
        public bool Visible { get; set; }

        public int VisibleIndex { get; set; } = -1;
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        private readonly TreeList tree;
        private readonly object row;

        internal TreeListNode(TreeList tree, object row)
        {
            this.tree = tree;
            this.row = row;
        }

        public TreeListNode ParentNode { get; internal set; }

        public TreeListNodes Nodes { get; } = new TreeListNodes();

        public int Level => ParentNode == null ? 0 : ParentNode.Level + 1;

        public bool Selected => tree.Selection.Contains(this);

        public object GetValue(TreeListColumn column) => GetValue(column.FieldName);

        internal object GetValue(string field) => DataField.Get(row, field);
    }

    public class TreeListNodes : List<TreeListNode>
    {
    }
}

namespace DevExpress.XtraScheduler.UI
{
    using DevExpress.XtraTreeList;

    /// <summary>The tree of the scheduler's resources, whose rows line up with the timeline's.</summary>
    public class ResourcesTree : TreeList
    {
        private SchedulerControl scheduler;

        public SchedulerControl SchedulerControl
        {
            get => scheduler;
            set
            {
                scheduler = value;
                scheduler.ResourcesTree = this;
                scheduler.ResourcesChanged += (sender, e) => Populate();
            }
        }

        internal override int HeaderHeight => scheduler.HeaderHeight;

        private void Populate()
        {
            ResourceStorage resources = scheduler.Storage.Resources;
            Populate(resources.Rows, resources.Mappings.Id, resources.Mappings.ParentId);
            scheduler.Invalidate();
        }
    }
}

namespace DevExpress.XtraScheduler.Native
{
    using DevExpress.XtraTreeList.Columns;

    public class ResourceTreeColumn : TreeListColumn
    {
    }
}
