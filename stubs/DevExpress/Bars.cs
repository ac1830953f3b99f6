// Stand-in for DevExpress XtraBars: the bar manager builds its status bar into the bottom dock
// control, a button per link, each raising its item's ItemClick.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars
{
    public enum BarItemLinkAlignment { Default, Right }

    public enum BarCanDockStyle { Bottom }

    public enum BarDockStyle { Bottom }

    public class BarManager : Component, ISupportInitialize
    {
        public BarManager(IContainer container)
        {
            container.Add(this);
        }

        public List<Bar> Bars { get; } = new List<Bar>();

        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();

        public Control Form { get; set; }

        public object Images { get; set; }

        public List<BarItem> Items { get; } = new List<BarItem>();

        public int MaxItemId { get; set; }

        public Bar StatusBar { get; set; }

        public void BeginInit()
        {
        }

        /// <summary>Builds the status bar: a button per link, with its caption and image.</summary>
        public void EndInit()
        {
            var strip = new ToolStrip { Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden };

            // StatusBar must be set before EndInit, and it is the only bar turned into controls.
            // Other entries of Bars are never shown, unlike DevExpress, which displays every bar
            // of the manager.
            foreach (LinkPersistInfo link in StatusBar.LinksPersistInfo)
            {
                BarItem item = link.Item;
                var button = new ToolStripButton(item.Caption)
                {
                    Image = item.ImageIndex >= 0 ? ((ImageCollection)Images).Images[item.ImageIndex] : null,
                    Alignment = item.Alignment == BarItemLinkAlignment.Right ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left
                };
                button.Click += (sender, e) => item.OnItemClick(this);
                strip.Items.Add(button);
            }

            // First throws when no BarDockControl docked at the bottom has been added.
            DockControls.First(control => control.Dock == DockStyle.Bottom).Controls.Add(strip);
        }
    }

    public class Bar
    {
        public string BarName { get; set; }

        public BarCanDockStyle CanDockStyle { get; set; }

        public int DockCol { get; set; }

        public int DockRow { get; set; }

        public BarDockStyle DockStyle { get; set; }

        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();

        public BarOptions OptionsBar { get; } = new BarOptions();

        public string Text { get; set; }
    }

    public class BarOptions
    {
        public bool AllowQuickCustomization { get; set; }

        public bool DrawDragBorder { get; set; }

        public bool UseWholeRow { get; set; }
    }

    public class BarItem
    {
        public BarItemLinkAlignment Alignment { get; set; }

        public string Caption { get; set; }

        public int Id { get; set; }

        public int ImageIndex { get; set; } = -1;

        public string Name { get; set; }

        public event ItemClickEventHandler ItemClick;

        internal void OnItemClick(object sender) => ItemClick?.Invoke(sender, new ItemClickEventArgs());
    }

    public class BarButtonItem : BarItem
    {
    }

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item)
        {
            Item = item;
        }

        internal BarItem Item { get; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : System.EventArgs
    {
    }

    public class BarDockControl : Control
    {
    }
}
