/*
 * Tests run an example shell on the project file and drive its boundary navigator. Each test
 * builds its own ShellForm, adds a recorder for editor requests, shows the shell, and then finds
 * the navigator view, its tree and its scheduler among the shell's items and controls. The tests
 * click and drag by calling Control's protected mouse handlers through reflection at pixel points
 * built from Header and Row. They also read the view's private fields and fire event topics on the
 * root work item. Parallel runs are disabled for the assembly, so tests never overlap.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.UI;
using LANNOLOR.Amelia.DataModule.Interface.EventArgs;
using LANNOLOR.Amelia.Example;
using LANNOLOR.Amelia.Infrastructure.Interface.Enum;
using LANNOLOR.Amelia.Tools.BoundaryNavigator;
using LANNOLOR.Amelia.Tools.Reporting.Interface;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LANNOLOR.Amelia.Tests
{
    /// <summary>
    /// Each test starts the example shell on data/project.xml, whose tree shows, one row each from
    /// the top: B1, W1, W2, B3, B2, B4, the orphan header, W3, R1, H1.
    /// </summary>
    public class NavigatorTests : IDisposable
    {
        /// <summary>
        /// The y of row n's middle is Header + n * Row + 10: row 4 gives 40 + 80 + 10 = 130.
        /// </summary>
        private const int Header = 40, Row = 20;
        /// <summary>
        /// The project file sits in a data folder beside the test assembly, so the tests don't
        /// depend on the working directory.
        /// </summary>
        private static readonly string Project = Path.Combine(Path.GetDirectoryName(typeof(NavigatorTests).Assembly.Location), "data", "project.xml");
        /// <summary>
        /// Field initializers run before the constructor, so each test gets a fresh shell, and
        /// Dispose releases it.
        /// </summary>
        private readonly ShellForm shell = new ShellForm(Project);
        private readonly BoundaryNavigatorView view;
        private readonly ResourcesTree tree;
        private readonly SchedulerControl scheduler;
        private readonly TopicRecorder topics;

        public NavigatorTests()
        {
            // The recorder is built inside the root work item before Show, so its subscription is
            // in place before any editor request is published.
            topics = shell.RootWorkItem.Items.AddNew<TopicRecorder>();
            shell.Show();
            // This processes the queued window messages once, so the shown controls exist before
            // the lookups below.
            Application.DoEvents();
            // Single throws unless exactly one navigator view was added.
            view = shell.RootWorkItem.Items.OfType<BoundaryNavigatorView>().Single();
            tree = Find<ResourcesTree>(view);
            scheduler = Find<SchedulerControl>(view);
        }

        public void Dispose() => shell.Dispose();

        [Fact]
        public void PresenterRefillsOnlyForItsTablesAndWholeRowActions()
        {
            var presenter = new BoundaryNavigatorPresenter();
            Assert.All(new[] { "msm_BBoundary", "msm_WQBoundaryProperties", "msm_RRProject", "msm_HDProject" }, table => Assert.True(presenter.IsConcernedTable(table)));
            Assert.False(presenter.IsConcernedTable("msm_Node"));
            // Every DbAction except SetValue counts as a big action.
            Assert.All(new[] { DbAction.Update, DbAction.Insert, DbAction.Synchronize, DbAction.Delete, DbAction.Clear }, action => Assert.True(presenter.IsBigAction(action)));
            Assert.False(presenter.IsBigAction(DbAction.SetValue));
        }

        [Fact]
        public void OpeningFillsTreeAndTimeline()
        {
            Assert.Equal("Boundary Navigator", view.ParentForm.Text);
            // Keys are trimmed because component rows carry leading spaces in BoundaryMuid.
            // ToDictionary would throw if a trimmed muid appeared twice.
            Dictionary<string, DataRow> rows = Data.BoundaryTree.Rows.Cast<DataRow>().ToDictionary(row => ((string)row["BoundaryMuid"]).Trim());
            // Boundaries get ids 0 to 3 in tree order. The orphan W3 points at -1, the id of the
            // No boundary header. R1 and H1 take -2 and -3.
            Assert.Equal(new[] { 0, 1, 2, 3 }, new[] { "B1", "B3", "B2", "B4" }.Select(muid => (int)rows[muid]["Id"]));
            Assert.Equal(0, rows["W1"]["ParentId"]);
            Assert.Equal(-1, rows["W3"]["ParentId"]);
            Assert.Equal(-1, rows["No boundary"]["Id"]);
            Assert.Equal(new[] { -2, -3 }, new[] { "R1", "H1" }.Select(muid => (int)rows[muid]["Id"]));

            // Resource id: label, start, end. B3's series file is missing, so it has no bar.
            var tasks = Data.BoundaryTasks.Rows.Cast<DataRow>().ToDictionary(task => (int)task["ResourceId"], task => $"{task["Label"]} {task["StartTime"]:yyyy-MM-dd} {task["EndTime"]:yyyy-MM-dd}");
            // No entry has key 1, which is B3's id.
            Assert.Equal(new Dictionary<int, string>
            {
                [0] = "1 2020-01-01 2020-03-01", [2] = "6 2020-02-01 2020-04-01", [3] = "1 1900-01-01 2100-01-01",
                [-2] = "0 2020-01-15 2020-02-15", [-3] = "0 2020-03-01 2020-03-11"
            }, tasks);

            // 91 days from B1's start to the series' end: months under quarters.
            Assert.Equal(new DateTime(2020, 1, 1), scheduler.Start);
            Assert.Equal(new[] { 1, 2 }, EnabledScales());
        }

        [Fact]
        public void RefillsOnProjectOpenedAndConcernedChangesOnly()
        {
            // This changes only the container. The tree keeps its own copy until a refill.
            shell.DataContainer["msm_BBoundary"].SetValueByCommand("B1", "Description", "Changed", null, false, true, null);
            // Neither a SetValue on msm_Node nor one on msm_BBoundary's MUID field refills the
            // tree, so B1 still shows Constant.
            Synchronizing("msm_Node", "Description");
            Synchronizing("msm_BBoundary", "MUID");
            Assert.Equal("Constant", Description("B1"));

            // The same SetValue on the Description field does refill it.
            Synchronizing("msm_BBoundary", "Description");
            Assert.Equal("Changed", Description("B1"));

            // Reopening reloads the file, so the in-memory change is gone.
            shell.OpenProject(Project);
            Assert.Equal("Constant", Description("B1"));
        }

        [Fact]
        public void MovedComponentsAreWrittenInOneStepThatOneUndoReverts()
        {
            // The call moves nodes 4 and 5 under Id 2, which is B2. The assertions show these
            // nodes are W1 and W2.
            Field<BoundaryNavigatorPresenter>(view, "_presenter").UpdateMovedNodes(2, new List<int> { 4, 5 });
            Assert.Equal(new[] { "B2", "B2" }, BoundaryIds("W1", "W2"));
            Assert.Equal(new object[] { 2, 2 }, Parents("W1", "W2"));

            // A single Undo restores both rows, so the two writes form one undo step.
            shell.DataContainer.UndoRedoManager.Undo();
            Assert.Equal(new[] { "B1", "B1" }, BoundaryIds("W1", "W2"));
            Assert.Equal(new object[] { 0, 0 }, Parents("W1", "W2"));
        }

        [Fact]
        public void EditColumnClickAsksForTheRowsEditors()
        {
            tree.Refresh();
            // Rows 0, 1, 6 and 9 are B1, W1, the orphan header and H1. The header row adds no
            // request.
            foreach (int row in new[] { 0, 1, 6, 9 })
                Click(tree, 480, Header + row * Row + 10);

            Assert.Equal(new[]
            {
                "HdBoundaryConditionEditorView B1",
                "HdBoundaryConditionEditorView B1", "WaterQualityPropertiesEditor W1",
                "HDSimulationEditorView H1"
            }, topics.Requests);
        }

        [Fact]
        public void ApplyCheckBoxIsDrawnOnBoundaryRowsOnly()
        {
            var checkedRows = new HashSet<string>();
            // The handler runs while the tree paints, so the Refresh below is what fills the set.
            tree.CustomNodeCellEdit += (sender, e) =>
            {
                if (e.RepositoryItem is RepositoryItemCheckEdit)
                    checkedRows.Add(e.Node.GetValue(tree.Columns.First(column => column.FieldName == "BoundaryMuid")).ToString());
            };
            tree.Refresh();
            Assert.Equal(new[] { "B1", "B2", "B3", "B4" }, checkedRows.OrderBy(muid => muid));
        }

        [Fact]
        public void DraggedComponentMovesToTheDropTarget()
        {
            // This presses on row 1 (W1), drags to row 4 (B2) and releases there.
            Mouse(tree, "OnMouseDown", 50, Header + 1 * Row + 10);
            Mouse(tree, "OnMouseMove", 50, Header + 4 * Row + 10);
            Mouse(tree, "OnMouseUp", 50, Header + 4 * Row + 10);
            Assert.Equal(new[] { "B2" }, BoundaryIds("W1"));

            // The tree now shows B1, W2, B3, B2, W1: W1 is the fifth row, under B2.
            Click(tree, 50, Header + 4 * Row + 10);
            // Columns[5] holds the muid text, indented by five spaces on a component row.
            Assert.Equal("     W1", tree.Selection[0].GetValue(tree.Columns[5]));
            Assert.Equal("B2", tree.Selection[0].ParentNode.GetValue(tree.Columns[5]));
        }

        [Fact]
        public void ZoomButtonsStepTheScaleAndDefaultResetsIt()
        {
            // The default scales are 1 and 2, and Zoom in moves them to 2 and 3. From there, three
            // Zoom outs give 1 and 2, then 0 and 1, and the third changes nothing. Default then
            // restores 1 and 2.
            StatusButton("Zoom in").PerformClick();
            Assert.Equal(new[] { 2, 3 }, EnabledScales());
            for (int i = 0; i < 3; i++)
                StatusButton("Zoom out").PerformClick();
            Assert.Equal(new[] { 0, 1 }, EnabledScales());
            StatusButton("Default").PerformClick();
            Assert.Equal(new[] { 1, 2 }, EnabledScales());
        }

        [Fact]
        public void DoubleClickOnBarZoomsToItsSpan()
        {
            // B4's constant bar, 1900 to 2100, fills its row.
            Mouse(scheduler, "OnMouseDown", scheduler.Width / 2, Header + 5 * Row + 10);
            // After the press on row 5 picks B4's bar, the double click sets the view to the bar's
            // span. That 200-year span gets the widest scales, 0 and 1.
            typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(scheduler, new object[] { EventArgs.Empty });
            Assert.Equal(new DateTime(1900, 1, 1), scheduler.Start);
            Assert.Equal(new[] { 0, 1 }, EnabledScales());
        }

        [Fact]
        public void ReportShowsTheBoundariesEachTime()
        {
            // The report view is modal: a timer records what it shows, then closes it.
            var shown = new List<object>();
            // A forms timer ticks on the UI thread while the modal loop runs. Stopping it first
            // makes it tick once for each Start.
            var closer = new Timer { Interval = 50 };
            closer.Tick += (sender, e) =>
            {
                closer.Stop();
                // Each tick records three items: the view instance, the engine instance and the
                // report text box's content.
                var reportView = (Form)shell.RootWorkItem.Services.Get<IReportingView>();
                shown.AddRange(new object[] { reportView, shell.RootWorkItem.Services.Get<IReportingEngine>(), reportView.Controls[0].Text });
                // Closing a modal form hides it rather than disposing it, so the second click can
                // show the same view again.
                reportView.Close();
            };
            closer.Start();
            StatusButton("Report").PerformClick();
            closer.Start();
            StatusButton("Report").PerformClick();

            // Two showings of three items each make six.
            Assert.Equal(6, shown.Count);
            Assert.Equal(new[] { "Boundary conditions", "B1\tConstant", "B2\tSeries", "B3\tMissing series", "B4\tAlways" },
                ((string)shown[2]).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
            // The second showing has the same view, the same engine and identical text.
            Assert.Equal(shown.Take(3), shown.Skip(3));
        }

        [Fact]
        public void CloseClosesTheWindow()
        {
            StatusButton("Close").PerformClick();
            // The Close button disposes the view itself, not just its window.
            Assert.True(view.IsDisposed);
        }

        private BoundariesDataSet Data => Field<BoundariesDataSet>(view, "boundariesDataSet");

        /// <summary>
        /// Indexing [0] throws if no tree row matches the muid.
        /// </summary>
        private string Description(string muid) => (string)Data.BoundaryTree.Select($"BoundaryMuid = '{muid}'")[0]["BoundaryDescription"];

        /// <summary>
        /// Component rows are stored with five leading spaces, so the filter adds them.
        /// </summary>
        private object[] Parents(params string[] muids) =>
            muids.Select(muid => Data.BoundaryTree.Select($"BoundaryMuid = '     {muid}'")[0]["ParentId"]).ToArray();

        /// <summary>
        /// This reads BoundaryID from the data container, not from the tree.
        /// </summary>
        private IEnumerable<object> BoundaryIds(params string[] muids) =>
            muids.Select(muid => shell.DataContainer["msm_WQBoundaryProperties"].GetMuidAndFieldsWhereOrder(new List<string> { "BoundaryID" }, $"MUID = '{muid}'", null, true)[muid][0]);

        /// <summary>
        /// The result is the indices of the enabled timeline scales, in order.
        /// </summary>
        private int[] EnabledScales() =>
            Enumerable.Range(0, scheduler.TimelineView.Scales.Count).Where(i => scheduler.TimelineView.Scales[i].Enabled).ToArray();

        private void Synchronizing(string table, string field)
        {
            // The args name one table and one field, with a SetValue action. That is the shape the
            // refill tests vary.
            var args = new DbCmdEventArgs();
            args.TableActionMuids.Add(table, new List<CommandResultInfo> { new CommandResultInfo { Field = field, Action = DbAction.SetValue } });
            shell.RootWorkItem.EventTopics["DbTableSynchronizing"].Fire(this, args, shell.RootWorkItem, PublicationScope.Global);
        }

        /// <summary>
        /// This takes the first tool strip item with the caption, searching strips inside bar
        /// docks. First throws if none matches.
        /// </summary>
        private ToolStripItem StatusButton(string caption) =>
            view.Controls.OfType<BarDockControl>().SelectMany(dock => dock.Controls.OfType<ToolStrip>()).SelectMany(strip => strip.Items.Cast<ToolStripItem>()).First(item => item.Text == caption);

        private static T Find<T>(Control parent) => Descendants(parent).OfType<T>().First();

        /// <summary>
        /// The order is depth-first pre-order: each child comes before its own descendants.
        /// </summary>
        private static IEnumerable<Control> Descendants(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(Descendants(child)));

        /// <summary>
        /// GetField returns null for an unknown name, which then fails as a null reference.
        /// </summary>
        private static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        /// <summary>
        /// The event is a single left-button press with no wheel delta.
        /// </summary>
        private static void Mouse(Control control, string handler, int x, int y) =>
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });

        private static void Click(Control control, int x, int y)
        {
            // Down, up, then click, in the order a real click raises them.
            foreach (string handler in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
                Mouse(control, handler, x, y);
        }
    }

    public class TopicRecorder
    {
        public List<string> Requests { get; } = new List<string>();

        /// <summary>
        /// Each publication is added as one string, its list items joined by spaces.
        /// </summary>
        [EventSubscription("topic://MouseModule/CsEditorViewsActive", ThreadOption.UserInterface)]
        public void OnEditorViewsActive(object sender, DataEventArgs<List<string>> e) => Requests.Add(string.Join(" ", e.Data));
    }
}
