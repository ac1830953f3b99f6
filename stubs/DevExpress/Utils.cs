// Stand-in for DevExpress WinForms: the image collection read from the view's resources, the
// popup menu, the split container, the repository items, the appearance of a drawn cell and the
// docking style. Only the members the module uses.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public class ImageCollection : Component, ISupportInitialize
    {
        private readonly ImageList list = new ImageList { ColorDepth = ColorDepth.Depth32Bit };
        private ImageCollectionStreamer stream;

        public ImageCollection(IContainer container)
        {
            container.Add(this);
        }

        /// <summary>Setting it adds the stream's image strip, cut into 16x16 images.</summary>
        public ImageCollectionStreamer ImageStream
        {
            get => stream;
            set
            {
                stream = value;
                list.Images.AddStrip(value.Strip);
            }
        }

        public ImageList.ImageCollection Images => list.Images;

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>An image strip, converted from the bytes of a PNG stored in a .resx.</summary>
    [TypeConverter(typeof(ImageCollectionStreamerConverter))]
    public class ImageCollectionStreamer
    {
        internal Image Strip;
    }

    internal class ImageCollectionStreamerConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(byte[]);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) =>
            new ImageCollectionStreamer { Strip = Image.FromStream(new MemoryStream((byte[])value)) };
    }

    public class AppearanceObject
    {
        public Color BackColor { get; set; }

        public Color ForeColor { get; set; }
    }

    /// <summary>Reads a field of a bound row by name: null for a missing field or DBNull.</summary>
    internal static class DataField
    {
        internal static object Get(object row, string field)
        {
            object value = field == null ? null : TypeDescriptor.GetProperties(row)[field]?.GetValue(row);
            return value == DBNull.Value ? null : value;
        }
    }
}

namespace DevExpress.Utils.Menu
{
    public class DXPopupMenu
    {
        public List<DXMenuItem> Items { get; } = new List<DXMenuItem>();
    }

    public class DXMenuItem
    {
        internal DXMenuItem(string caption, EventHandler click)
        {
            Caption = caption;
            Click = click;
        }

        internal string Caption { get; }

        internal EventHandler Click { get; }
    }
}

namespace DevExpress.XtraBars.Docking
{
    public enum DockingStyle { Float }
}

namespace DevExpress.XtraEditors
{
    /// <summary>Two panels side by side; the first keeps its width at SplitterPosition.</summary>
    public class SplitContainerControl : SplitContainer
    {
        public SplitContainerControl()
        {
            FixedPanel = FixedPanel.Panel1;
        }

        public int SplitterPosition
        {
            get => SplitterDistance;
            set => SplitterDistance = value;
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem
    {
    }

    /// <summary>The editor a tree cell draws as a check box.</summary>
    public class RepositoryItemCheckEdit : RepositoryItem, ISupportInitialize
    {
        public bool AllowFocused { get; set; }

        public bool AutoHeight { get; set; }

        public string Caption { get; set; }

        public string Name { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
