// Stand-in for CABDevExpress, the bridge between CAB and DevExpress docking: the smart part info
// a docked view gives and the workspace that shows it, here as a floating window.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace CABDevExpress.SmartPartInfos
{
    public class DockManagerSmartPartInfo : ISmartPartInfo
    {
        public string Title { get; set; }

        public DockingStyle Dock { get; set; }

        public Size FloatSize { get; set; }

        public Point FloatLocation { get; set; }
    }
}

namespace CABDevExpress.Workspaces
{
    using CABDevExpress.SmartPartInfos;

    public class DockManagerWorkspace : IWorkspace
    {
        private readonly Dictionary<object, Form> windows = new Dictionary<object, Form>();
        private readonly Form owner;

        public DockManagerWorkspace(Form owner)
        {
            this.owner = owner;
        }

        /// <summary>Hosts the smart part in a floating window with the title, size and location it asks for.</summary>
        public void Show(object smartPart)
        {
            var info = (DockManagerSmartPartInfo)((ISmartPartInfoProvider)smartPart).GetSmartPartInfo(typeof(DockManagerSmartPartInfo));
            var window = new Form
            {
                Text = info.Title,
                FormBorderStyle = FormBorderStyle.SizableToolWindow,
                StartPosition = FormStartPosition.Manual,
                Location = info.FloatLocation,
                Size = info.FloatSize,
                ShowInTaskbar = false
            };
            var control = (Control)smartPart;
            control.Dock = DockStyle.Fill;
            window.Controls.Add(control);
            window.FormClosed += (sender, e) => windows.Remove(smartPart);
            windows.Add(smartPart, window);
            window.Show(owner);
        }

        public void Close(object smartPart)
        {
            if (windows.TryGetValue(smartPart, out Form window))
                window.Close();
        }
    }
}
