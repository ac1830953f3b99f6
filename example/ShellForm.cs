// The shell's part, to run the module: the main window builds the root work item, registers the
// data container loaded from a project file, adds the DockManagerWorkspace, loads the module and
// prints each editor request. File > Open project… and Edit > Undo act as the shell's would.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CABDevExpress.Workspaces;
using LANNOLOR.Amelia.DataModule;
using LANNOLOR.Amelia.DataModule.Interface.Services;
using LANNOLOR.Amelia.Infrastructure.Interface;
using LANNOLOR.Amelia.Infrastructure.Interface.Interface;
using LANNOLOR.Amelia.Tools.BoundaryNavigator;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;

namespace LANNOLOR.Amelia.Example
{
    public class ShellForm : Form
    {
        public ShellForm(string projectFile)
        {
            Text = "Shell";
            Size = new Size(1100, 560);
            DataContainer = new DataTableContainer(RootWorkItem);
            DataContainer.Open(projectFile);
            RootWorkItem.Services.Add<IDataTableContainer>(DataContainer);
            RootWorkItem.Workspaces.Add("DockManagerWorkspace", new DockManagerWorkspace(this));
            RootWorkItem.Items.AddNew<EditorRequestPrinter>();

            var menu = new MenuStrip();
            menu.Items.Add(new ToolStripMenuItem("File", null, new ToolStripMenuItem("Open project…", null, (sender, e) => ChooseProject())));
            menu.Items.Add(new ToolStripMenuItem("Edit", null, new ToolStripMenuItem("Undo", null, (sender, e) => DataContainer.UndoRedoManager.Undo())));
            Controls.Add(menu);
            MainMenuStrip = menu;
        }

        public WorkItem RootWorkItem { get; } = new WorkItem();

        public DataTableContainer DataContainer { get; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            RootWorkItem.Items.AddNew<BoundaryNavigatorModuleInit>().Load();
        }

        /// <summary>Loads another project and tells the modules so.</summary>
        public void OpenProject(string projectFile)
        {
            DataContainer.Open(projectFile);
            RootWorkItem.EventTopics["topic://Shell/ProjectOpened"].Fire(this, new EventArgs<IRootBackNode>(null), RootWorkItem, PublicationScope.Global);
        }

        private void ChooseProject()
        {
            using (var dialog = new OpenFileDialog { Filter = "Project (*.xml)|*.xml" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    OpenProject(dialog.FileName);
            }
        }

        [STAThread]
        private static void Main(string[] args)
        {
            Application.Run(new ShellForm(args.Length > 0 ? args[0] : "example/sample/project.xml"));
        }
    }

    /// <summary>Receives the module's requests to open an editor; the shell's editors are not part of the example.</summary>
    public class EditorRequestPrinter
    {
        [EventSubscription("topic://MouseModule/CsEditorViewsActive", ThreadOption.UserInterface)]
        public void OnEditorViewsActive(object sender, DataEventArgs<List<string>> e)
        {
            Console.WriteLine("topic://MouseModule/CsEditorViewsActive: " + string.Join(", ", e.Data));
        }
    }
}
