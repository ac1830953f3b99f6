/*
 * Shows boundary conditions in two linked panes: a resource tree on the left and a timeline
 * scheduler on the right, both bound to one BoundariesDataSet that the presenter fills. The
 * presenter arrives through the Presenter setter. The Load handler calls OnViewReady before the
 * first fill, so project-open and table-sync broadcasts refill only after that. Clicks in the
 * tree's edit column fire editor-activation events, and double-clicks on appointments set a custom
 * time extent. Zoom buttons move the active timeline scale index, and UpdateScheduler reapplies
 * that index together with a start date the presenter derives from the control width.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
using DevExpress.XtraScheduler.UI;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using LANNOLOR.Amelia.DataModule.Interface.EventArgs;
using LANNOLOR.Amelia.Infrastructure.Interface;
using LANNOLOR.Amelia.Infrastructure.Interface.Interface;
using LANNOLOR.Amelia.Tools.Reporting.Interface;
using LANNOLOR.Amelia.Tools.ReportingEngine;
using LANNOLOR.Amelia.Tools.ReportingUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.ObjectBuilder;

namespace LANNOLOR.Amelia.Tools.BoundaryNavigator
{
    [SmartPart]
    public class BoundaryNavigatorView : UserControl, IBoundaryNavigatorView, ISmartPartInfoProvider
    {
        private const int Iid = 0;
        /// <summary>
        /// Selected nodes under the dragged node's parent, captured by BeforeDragNode and read by
        /// AfterDragNode.
        /// </summary>
        private IList<TreeListNode> _targetNodes;
        private TreeListNode _preFather;

        /// <summary>
        /// Left and right pixel edges of the BoundaryEdit column, recorded each time a cell of that
        /// column is drawn. MouseClick only reacts to clicks strictly between them, so both stay 0
        /// and every click is ignored until the tree has painted.
        /// </summary>
        private int _lBoundColEdit;
        private int _rBoundColEdit;

        /// <summary>
        /// Index into TimelineView.Scales of the finer of the two enabled scales. The zoom buttons
        /// keep it between 1 and 7 when they change it.
        /// </summary>
        private int _crrScale;

        private BoundaryNavigatorPresenter _presenter;

        private System.ComponentModel.IContainer components;
        private SplitContainerControl splitContainerControl1;
        private ResourcesTree resourcesTree1;
        private SchedulerControl schedulerControl1;
        private SchedulerStorage schedulerStorage1;
        private ResourceTreeColumn colDescription;
        private ResourceTreeColumn colDaysPlanned;
        private ResourceTreeColumn colId;
        private ResourceTreeColumn colBndApplyNum;
        private BoundariesDataSet boundariesDataSet;
        private BindingSource boundaryTasksBindingSource;
        private BoundariesDataSetTableAdapters.BoundaryTasksTableAdapter boundaryTasksTableAdapter;
        private BindingSource boundaryTreeBindingSource;
        private BoundariesDataSetTableAdapters.BoundaryTreeTableAdapter boundaryTreeTableAdapter;
        private ResourceTreeColumn colBndType;
        private ResourceTreeColumn colBndId;
        private ResourceTreeColumn colBndDesc;
        private RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private ResourceTreeColumn colBndEdit;
        private ResourceTreeColumn colParentId;
        private BarManager barManager1;
        private Bar bar3;
        private BarButtonItem bbZoomIn;
        private BarButtonItem bbZoomOut;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private ImageCollection imageCollection1;
        private BarButtonItem barbReport;
        private BarButtonItem barbClose;
        private BarButtonItem barbDefaultExtent;

        public BoundaryNavigatorView()
        {
            InitializeComponent();

            // Clearing the items leaves the scheduler with no usable context menu.
            schedulerControl1.PopupMenuShowing += (o, args) => args.Menu.Items.Clear();

            resourcesTree1.MouseClick += resourcesTree1_MouseClick;
            resourcesTree1.CustomNodeCellEdit += resourcesTree1_CustomNodeCellEdit;
            resourcesTree1.CustomDrawNodeCell += resourcesTree1_CustomDrawNodeCell;
            schedulerControl1.DoubleClick += schedulerControl1_DoubleClick;

            colBndType.Caption = Resources.colbndCaptionType;
            colBndId.Caption = Resources.colbndCaptionMuid;
            colBndDesc.Caption = Resources.colbndCaptionDesc;
            colBndApplyNum.Caption = Resources.colBndCaptionApply;
        }

        void schedulerControl1_DoubleClick(object sender, EventArgs e)
        {
            AppointmentBaseCollection sels = schedulerControl1.SelectedAppointments;

            // With nothing selected, the extent is left unchanged.
            if(sels == null || sels.Count <= 0)
            {
                return;
            }

            Appointment app = sels[0];

            // Only the first selected appointment sets the extent. UpdateScheduler(true) then lets
            // the presenter choose both the start and the scale index.
            _presenter.SetCustomExtent(app.Start, app.End);

            UpdateScheduler(true);
        }

        void resourcesTree1_MouseClick(object sender, MouseEventArgs e)
        {
            TreeListMultiSelection sels = resourcesTree1.Selection;

            // Acts only when exactly one node is selected and the click x lies strictly inside the
            // edit column's bounds.
            if(sels.Count != 1 || e.X <= _lBoundColEdit || e.X >= _rBoundColEdit)
            {
                return;
            }

            TreeListNode node = sels[0];

            int? id = node.GetValue(colId) as int?;

            // The orphan row opens no editor.
            if(id == BoundaryDataAdapter.OrphanWqId)
            {
                return;
            }

            // A level-1 node is a value under a boundary, so the first event uses its parent's
            // BoundaryMuid.
            bool isBoundValue = sels[0].Level == 1;

            if(isBoundValue)
            {
                node = node.ParentNode;
            }

            List<string> eventData = new List<string>();
            // The clicked node's id picks the editor: below OrphanWqId opens the simulation
            // editor. Anything else, including a null id, opens the boundary condition editor.
            eventData.Add(id < BoundaryDataAdapter.OrphanWqId ? "HDSimulationEditorView" : "HdBoundaryConditionEditorView");
            eventData.Add(node.GetValue(colBndId).ToString());

            // Activates the editor for the level-0 boundary, published globally.
            _presenter.WorkItem.EventTopics["topic://MouseModule/CsEditorViewsActive"].Fire(this, new DataEventArgs<List<string>>(eventData), _presenter.WorkItem, PublicationScope.Global);

            if(!isBoundValue)
            {
                return;
            }

            node = sels[0];

            // For a level-1 node, the list is reused for a second event that opens the
            // water-quality editor. It passes the child's BoundaryMuid with its first
            // IndentSpace.Length characters removed.
            eventData[0] = "WaterQualityPropertiesEditor";
            eventData[1] = node.GetValue(colBndId).ToString().Remove(0, BoundaryDataAdapter.IndentSpace.Length);

            _presenter.WorkItem.EventTopics["topic://MouseModule/CsEditorViewsActive"].Fire(this, new DataEventArgs<List<string>>(eventData), _presenter.WorkItem, PublicationScope.Global);
        }

        /// <summary>
        /// Colors cells by row id and records the edit column bounds that MouseClick depends on.
        /// </summary>
        void resourcesTree1_CustomDrawNodeCell(object sender, DevExpress.XtraTreeList.CustomDrawNodeCellEventArgs e)
        {
            if(e.Column.FieldName == "BoundaryEdit")
            {
                e.Appearance.BackColor = Color.GhostWhite;
                _lBoundColEdit = e.Bounds.Left;
                _rBoundColEdit = e.Bounds.Right;
            }

            int? id = e.Node.GetValue(colId) as int?;

            // The orphan row gets red text, and rows with ids below it get a GhostWhite
            // background. A null id matches neither branch.
            if(BoundaryDataAdapter.OrphanWqId == id)
            {
                e.Appearance.ForeColor = Color.Red;
            }
            else if(id < BoundaryDataAdapter.OrphanWqId)
            {
                e.Appearance.BackColor = Color.GhostWhite;
            }
        }

        /// <summary>
        /// Only level-0 rows whose id is above OrphanWqId show Apply as a check box. Other rows
        /// keep the column's default editor.
        /// </summary>
        void resourcesTree1_CustomNodeCellEdit(object sender, DevExpress.XtraTreeList.GetCustomNodeCellEditEventArgs e)
        {
            if(e.Column.FieldName == "BoundaryApplyNo")
            {
                int level = e.Node.Level;

                int? id = e.Node.GetValue(colId) as int?;

                if(level == 0 && BoundaryDataAdapter.OrphanWqId < id)
                {
                    e.RepositoryItem = repositoryItemCheckEdit1;
                }
            }
        }

        /// <summary>
        /// The presenter receives the scheduler width divided by 50 (a width of 503 gives 10) and
        /// returns a start date plus a suggested scale index. With scaleResetRequired false, the
        /// suggestion is discarded and the zoom-chosen _crrScale is kept.
        /// </summary>
        private void UpdateScheduler(bool scaleResetRequired = true)
        {
            int scaleIdx;

            DateTime sStart = _presenter.GetSchedulerStart(schedulerControl1.Width / 50, out scaleIdx);

            if(scaleResetRequired)
            {
                _crrScale = scaleIdx;
            }

            TimeScaleCollection scales = schedulerControl1.TimelineView.Scales;

            for(int i = 0; i < scales.Count; i++)
            {
                // Only two adjacent scales stay enabled. For example, _crrScale 5 enables indices
                // 4 and 5, which are Day and 6 Hours in the order InitializeComponent adds them.
                scales[i].Enabled = (i == _crrScale) || (i == _crrScale - 1);
            }

            schedulerControl1.Start = sStart;
        }

        private void BoundaryNavigatorView_Load(object sender, EventArgs e)
        {
            // OnViewReady must come first so the ViewReady guards in the broadcast handlers pass
            // from now on.
            _presenter.OnViewReady();

            _presenter.FillBoundaries(boundariesDataSet);

            UpdateScheduler(true);
        }

        [EventSubscription("topic://Shell/ProjectOpened", ThreadOption.UserInterface)]
        public void OnProjectUpdated(object sender, EventArgs<IRootBackNode> e)
        {
            // Broadcasts arriving before Load are ignored.
            if (!_presenter.ViewReady)
            {
                return;
            }

            _presenter.FillBoundaries(boundariesDataSet);

            UpdateScheduler(true);
        }

        [EventSubscription("DbTableSynchronizing", ThreadOption.UserInterface)]
        public void OnDbTableSynchronizing(object sender, DbCmdEventArgs arg)
        {
            if(!_presenter.ViewReady)
            {
                return;
            }

            bool needsRedo = false;

            // Refills if any concerned table reports a big action or an update to a concerned
            // field. The break only leaves the inner loop, but the flag stays true.
            foreach(var pair in arg.TableActionMuids)
            {
                foreach(CommandResultInfo info in pair.Value)
                {
                    if(_presenter.IsConcernedTable(pair.Key))
                    {
                        if(_presenter.IsBigAction(info.Action) || _presenter.IsConcernedFieldUpdating(pair.Key, info))
                        {
                            needsRedo = true;
                            break;
                        }
                    }
                }
            }

            if(!needsRedo)
            {
                return;
            }

            _presenter.FillBoundaries(boundariesDataSet);

            UpdateScheduler(true);
        }

        private void schedulerStorage1_AppointmentsChanged(object sender, PersistentObjectsEventArgs e)
        {
            CommitTask();
        }

        private void schedulerStorage1_AppointmentsDeleted(object sender, PersistentObjectsEventArgs e)
        {
            CommitTask();
        }

        private void schedulerStorage1_AppointmentsInserted(object sender, PersistentObjectsEventArgs e)
        {
            CommitTask();
            // Resets the id of the first inserted appointment to 0. The storage is set up with
            // CommitIdToDataSource false.
            schedulerStorage1.SetAppointmentId((Appointment)e.Objects[0], 0);
        }

        private void CommitTask()
        {
        }

        /// <summary>
        /// Reports a move only when the node lands under a level-0 parent. It passes that parent's
        /// id and the ids of the nodes captured at drag start; if none were selected, the dragged
        /// node alone is sent. The scheduler is refreshed in every case except a drop with no
        /// parent.
        /// </summary>
        private void resourcesTree1_AfterDragNode(object sender, NodeEventArgs e)
        {
            TreeListNode node = e.Node;
            TreeListNode father = node.ParentNode;

            if(father == null)
            {
                return;
            }

            if(father.Level == 0)
            {
                if(_targetNodes.Count == 0)
                {
                    _targetNodes.Add(node);
                }

                // The casts assume Id holds an int.
                int pRoot = (int)father.GetValue(colId);

                List<int> mapIds = _targetNodes.Select(n => (int)n.GetValue(colId)).ToList();

                _presenter.UpdateMovedNodes(pRoot, mapIds);
            }

            schedulerControl1.RefreshData();
        }

        private void resourcesTree1_BeforeDragNode(object sender, DevExpress.XtraTreeList.BeforeDragNodeEventArgs e)
        {
            // Only level-1 nodes may be dragged.
            if(e.Node.Level != 1)
            {
                e.CanDrag = false;
                return;
            }

            _targetNodes = new List<TreeListNode>();

            _preFather = e.Node.ParentNode;

            TreeListNodes childNodes = _preFather.Nodes;

            // Only selected siblings under the same parent are collected. Selected nodes under
            // other parents are not moved.
            for(int i = 0; i < childNodes.Count; i++)
            {
                if(childNodes[i].Selected)
                {
                    _targetNodes.Add(childNodes[i]);
                }
            }
        }

        /// <summary>
        /// ObjectBuilder injects a new presenter here, and the setter links it back to this view.
        /// </summary>
        [CreateNew]
        public BoundaryNavigatorPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            return _presenter.GetSmartPartInfo(smartPartInfoType);
        }

        private void bbZoomIn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Index 7 is the last scale (15 Minutes). Zoom out stops at 1 so that _crrScale - 1 is
            // never negative. UpdateScheduler(false) recomputes the start but keeps the chosen
            // index.
            if (_crrScale < 7)
            {
                _crrScale++;
            }

            UpdateScheduler(false);
        }

        private void bbZoomOut_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_crrScale > 1)
            {
                _crrScale--;
            }

            UpdateScheduler(false);
        }

        private void barbClose_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Removes this view from the DockManagerWorkspace.
            _presenter.WorkItem.Workspaces["DockManagerWorkspace"].Close(this);
        }

        private void barbDefault_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The default extent lets the presenter pick the scale again.
            UpdateScheduler();
        }

        private void barbReport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Reuses the reporting engine service from the root work item, or registers a new one.
            // It then selects the configuration named "Boundary conditions" and runs it to produce
            // a file.
            IReportingEngine engine = _presenter.WorkItem.RootWorkItem.Services.Get<IReportingEngine>() ??
                                      _presenter.WorkItem.RootWorkItem.Services.AddNew
                                          <Tools.ReportingEngine.ReportingEngine, IReportingEngine>();

            engine.Configuration = engine.Configurations.Find(c => c.Name == "Boundary conditions");

            string fileName = engine.Run();

            IReportingView reportView = _presenter.WorkItem.RootWorkItem.Services.Get<IReportingView>() ??
                                        _presenter.WorkItem.RootWorkItem.Services.AddNew<ReportingView, IReportingView>();

            // Shows the produced file modally in the report view, with the matching template and
            // editing turned off.
            reportView.SelectTemplate("Boundary conditions");
            reportView.TemplateEditing = false;
            reportView.ReportFileName = fileName;

            reportView.ShowDialog();
        }

        /// <summary>
        /// Designer setup. The order in which scales are added fixes the indices used by _crrScale.
        /// Appointments map to the BoundaryTasks table and resources to BoundaryTree. The tree
        /// drives the scheduler's resources through its SchedulerControl property, and the
        /// scheduler disallows creating, editing and deleting appointments.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BoundaryNavigatorView));
            TimeScaleYear rangeScaleYear = new TimeScaleYear();
            TimeScaleQuarter rangeScaleQuarter = new TimeScaleQuarter();
            TimeScaleMonth rangeScaleMonth = new TimeScaleMonth();
            TimeScaleWeek rangeScaleWeek = new TimeScaleWeek();
            TimeScaleDay rangeScaleDay = new TimeScaleDay();
            TimeScaleFixedInterval rangeScaleFixedInterval = new TimeScaleFixedInterval();
            TimeScaleHour rangeScaleHour = new TimeScaleHour();
            TimeScale15Minutes rangeScale15Minutes = new TimeScale15Minutes();
            TimeRuler dayTimeRuler = new TimeRuler();
            TimeScaleYear timeScaleYear = new TimeScaleYear();
            TimeScaleQuarter timeScaleQuarter = new TimeScaleQuarter();
            TimeScaleMonth timeScaleMonth = new TimeScaleMonth();
            TimeScaleWeek timeScaleWeek = new TimeScaleWeek();
            TimeScaleDay timeScaleDay = new TimeScaleDay();
            TimeScaleFixedInterval timeScaleFixedInterval = new TimeScaleFixedInterval();
            TimeScaleHour timeScaleHour = new TimeScaleHour();
            TimeScale15Minutes timeScale15Minutes = new TimeScale15Minutes();
            TimeRuler workWeekTimeRuler = new TimeRuler();
            this.repositoryItemCheckEdit1 = new RepositoryItemCheckEdit();
            this.splitContainerControl1 = new SplitContainerControl();
            this.resourcesTree1 = new ResourcesTree();
            this.colDescription = new ResourceTreeColumn();
            this.colDaysPlanned = new ResourceTreeColumn();
            this.colId = new ResourceTreeColumn();
            this.colParentId = new ResourceTreeColumn();
            this.colBndType = new ResourceTreeColumn();
            this.colBndId = new ResourceTreeColumn();
            this.colBndDesc = new ResourceTreeColumn();
            this.colBndApplyNum = new ResourceTreeColumn();
            this.colBndEdit = new ResourceTreeColumn();
            this.barManager1 = new BarManager(this.components);
            this.bar3 = new Bar();
            this.bbZoomIn = new BarButtonItem();
            this.bbZoomOut = new BarButtonItem();
            this.barbDefaultExtent = new BarButtonItem();
            this.barbReport = new BarButtonItem();
            this.barbClose = new BarButtonItem();
            this.barDockControlTop = new BarDockControl();
            this.barDockControlBottom = new BarDockControl();
            this.barDockControlLeft = new BarDockControl();
            this.barDockControlRight = new BarDockControl();
            this.imageCollection1 = new ImageCollection(this.components);
            this.schedulerControl1 = new SchedulerControl();
            this.schedulerStorage1 = new SchedulerStorage(this.components);
            this.boundaryTasksBindingSource = new BindingSource(this.components);
            this.boundariesDataSet = new BoundariesDataSet();
            this.boundaryTreeBindingSource = new BindingSource(this.components);
            this.boundaryTasksTableAdapter = new BoundariesDataSetTableAdapters.BoundaryTasksTableAdapter();
            this.boundaryTreeTableAdapter = new BoundariesDataSetTableAdapters.BoundaryTreeTableAdapter();
            ((ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            ((ISupportInitialize)(this.resourcesTree1)).BeginInit();
            ((ISupportInitialize)(this.barManager1)).BeginInit();
            ((ISupportInitialize)(this.imageCollection1)).BeginInit();
            ((ISupportInitialize)(this.schedulerControl1)).BeginInit();
            ((ISupportInitialize)(this.schedulerStorage1)).BeginInit();
            ((ISupportInitialize)(this.boundaryTasksBindingSource)).BeginInit();
            ((ISupportInitialize)(this.boundariesDataSet)).BeginInit();
            ((ISupportInitialize)(this.boundaryTreeBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.AllowFocused = false;
            this.repositoryItemCheckEdit1.AutoHeight = false;
            this.repositoryItemCheckEdit1.Caption = "Check";
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // splitContainerControl1
            // 
            this.splitContainerControl1.Dock = DockStyle.Fill;
            this.splitContainerControl1.Location = new Point(0, 0);
            this.splitContainerControl1.Name = "splitContainerControl1";
            this.splitContainerControl1.Panel1.Controls.Add(this.resourcesTree1);
            this.splitContainerControl1.Panel1.Text = "Panel1";
            this.splitContainerControl1.Panel2.Controls.Add(this.schedulerControl1);
            this.splitContainerControl1.Panel2.Text = "Panel2";
            this.splitContainerControl1.Size = new Size(1100, 411);
            this.splitContainerControl1.SplitterPosition = 592;
            this.splitContainerControl1.TabIndex = 1;
            this.splitContainerControl1.Text = "splitContainerControl1";
            // 
            // resourcesTree1
            // 
            this.resourcesTree1.AllowDrop = true;
            this.resourcesTree1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colDescription,
            this.colDaysPlanned,
            this.colId,
            this.colParentId,
            this.colBndType,
            this.colBndId,
            this.colBndDesc,
            this.colBndApplyNum,
            this.colBndEdit});
            this.resourcesTree1.Dock = DockStyle.Fill;
            this.resourcesTree1.DragNodesMode = TreeListDragNodesMode.Advanced;
            this.resourcesTree1.Location = new Point(0, 0);
            this.resourcesTree1.MenuManager = this.barManager1;
            this.resourcesTree1.Name = "resourcesTree1";
            this.resourcesTree1.OptionsBehavior.CanCloneNodesOnDrop = true;
            this.resourcesTree1.OptionsBehavior.DragNodes = true;
            this.resourcesTree1.OptionsBehavior.Editable = false;
            this.resourcesTree1.OptionsSelection.MultiSelect = true;
            this.resourcesTree1.RepositoryItems.AddRange(new RepositoryItem[] {
            this.repositoryItemCheckEdit1});
            this.resourcesTree1.SchedulerControl = this.schedulerControl1;
            this.resourcesTree1.Size = new Size(592, 411);
            this.resourcesTree1.TabIndex = 6;
            this.resourcesTree1.BeforeDragNode += new BeforeDragNodeEventHandler(this.resourcesTree1_BeforeDragNode);
            this.resourcesTree1.AfterDragNode += new NodeEventHandler(this.resourcesTree1_AfterDragNode);
            // 
            // colDescription
            // 
            this.colDescription.Caption = "Name";
            this.colDescription.FieldName = "Description";
            this.colDescription.Name = "colDescription";
            this.colDescription.Width = 182;
            // 
            // colDaysPlanned
            // 
            this.colDaysPlanned.Caption = "span";
            this.colDaysPlanned.FieldName = "DaysPlanned";
            this.colDaysPlanned.Name = "colDaysPlanned";
            this.colDaysPlanned.Width = 95;
            // 
            // colId
            // 
            this.colId.FieldName = "Id";
            this.colId.Name = "colId";
            this.colId.Width = 32;
            // 
            // colParentId
            // 
            this.colParentId.FieldName = "ParentId";
            this.colParentId.Name = "colParentId";
            // 
            // colBndType
            // 
            this.colBndType.Caption = "Boundaryt type";
            this.colBndType.FieldName = "BoundaryType";
            this.colBndType.Name = "colBndType";
            this.colBndType.Visible = true;
            this.colBndType.VisibleIndex = 0;
            this.colBndType.Width = 100;
            // 
            // colBndId
            // 
            this.colBndId.Caption = "Boundary condition ID";
            this.colBndId.FieldName = "BoundaryMuid";
            this.colBndId.Name = "colBndId";
            this.colBndId.Visible = true;
            this.colBndId.VisibleIndex = 1;
            this.colBndId.Width = 150;
            // 
            // colBndDesc
            // 
            this.colBndDesc.Caption = "Boundary description";
            this.colBndDesc.FieldName = "BoundaryDescription";
            this.colBndDesc.Name = "colBndDesc";
            this.colBndDesc.Visible = true;
            this.colBndDesc.VisibleIndex = 2;
            this.colBndDesc.Width = 200;
            // 
            // colBndApplyNum
            // 
            this.colBndApplyNum.Caption = "Apply";
            this.colBndApplyNum.FieldName = "BoundaryApplyNo";
            this.colBndApplyNum.Name = "colBndApplyNum";
            this.colBndApplyNum.Visible = true;
            this.colBndApplyNum.VisibleIndex = 3;
            this.colBndApplyNum.Width = 20;
            // 
            // colBndEdit
            // 
            this.colBndEdit.Caption = "Edit";
            this.colBndEdit.FieldName = "BoundaryEdit";
            this.colBndEdit.Name = "colBndEdit";
            this.colBndEdit.Visible = true;
            this.colBndEdit.VisibleIndex = 4;
            this.colBndEdit.Width = 20;
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new Bar[] {
            this.bar3});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Images = this.imageCollection1;
            this.barManager1.Items.AddRange(new BarItem[] {
            this.bbZoomIn,
            this.bbZoomOut,
            this.barbReport,
            this.barbClose,
            this.barbDefaultExtent});
            this.barManager1.MaxItemId = 6;
            this.barManager1.StatusBar = this.bar3;
            // 
            // bar3
            // 
            this.bar3.BarName = "Status bar";
            this.bar3.CanDockStyle = BarCanDockStyle.Bottom;
            this.bar3.DockCol = 0;
            this.bar3.DockRow = 0;
            this.bar3.DockStyle = BarDockStyle.Bottom;
            this.bar3.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
            new LinkPersistInfo(this.bbZoomIn),
            new LinkPersistInfo(this.bbZoomOut),
            new LinkPersistInfo(this.barbDefaultExtent),
            new LinkPersistInfo(this.barbReport),
            new LinkPersistInfo(this.barbClose)});
            this.bar3.OptionsBar.AllowQuickCustomization = false;
            this.bar3.OptionsBar.DrawDragBorder = false;
            this.bar3.OptionsBar.UseWholeRow = true;
            this.bar3.Text = "Status bar";
            // 
            // bbZoomIn
            // 
            this.bbZoomIn.Alignment = BarItemLinkAlignment.Right;
            this.bbZoomIn.Caption = "Zoom in";
            this.bbZoomIn.Id = 0;
            this.bbZoomIn.ImageIndex = 0;
            this.bbZoomIn.Name = "bbZoomIn";
            this.bbZoomIn.ItemClick += new ItemClickEventHandler(this.bbZoomIn_ItemClick);
            // 
            // bbZoomOut
            // 
            this.bbZoomOut.Alignment = BarItemLinkAlignment.Right;
            this.bbZoomOut.Caption = "Zoom out";
            this.bbZoomOut.Id = 1;
            this.bbZoomOut.ImageIndex = 1;
            this.bbZoomOut.Name = "bbZoomOut";
            this.bbZoomOut.ItemClick += new ItemClickEventHandler(this.bbZoomOut_ItemClick);
            // 
            // barbDefaultExtent
            // 
            this.barbDefaultExtent.Caption = "Default";
            this.barbDefaultExtent.Id = 5;
            this.barbDefaultExtent.ImageIndex = 2;
            this.barbDefaultExtent.Name = "barbDefaultExtent";
            this.barbDefaultExtent.ItemClick += new ItemClickEventHandler(this.barbDefault_ItemClick);
            // 
            // barbReport
            // 
            this.barbReport.Caption = "Report";
            this.barbReport.Id = 3;
            this.barbReport.Name = "barbReport";
            this.barbReport.ItemClick += new ItemClickEventHandler(this.barbReport_ItemClick);
            // 
            // barbClose
            // 
            this.barbClose.Caption = "Close";
            this.barbClose.Id = 4;
            this.barbClose.Name = "barbClose";
            this.barbClose.ItemClick += new ItemClickEventHandler(this.barbClose_ItemClick);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = DockStyle.Top;
            this.barDockControlTop.Location = new Point(0, 0);
            this.barDockControlTop.Size = new Size(1100, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = DockStyle.Bottom;
            this.barDockControlBottom.Location = new Point(0, 411);
            this.barDockControlBottom.Size = new Size(1100, 27);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = DockStyle.Left;
            this.barDockControlLeft.Location = new Point(0, 0);
            this.barDockControlLeft.Size = new Size(0, 411);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = DockStyle.Right;
            this.barDockControlRight.Location = new Point(1100, 0);
            this.barDockControlRight.Size = new Size(0, 411);
            // 
            // imageCollection1
            // 
            this.imageCollection1.ImageStream = ((ImageCollectionStreamer)(resources.GetObject("imageCollection1.ImageStream")));
            this.imageCollection1.Images.SetKeyName(0, "zoomInplain.ico");
            this.imageCollection1.Images.SetKeyName(1, "zoomOutplain.ico");
            this.imageCollection1.Images.SetKeyName(2, "earth.ico");
            // 
            // schedulerControl1
            // 
            this.schedulerControl1.ActiveViewType = SchedulerViewType.Timeline;
            this.schedulerControl1.Dock = DockStyle.Fill;
            this.schedulerControl1.GroupType = SchedulerGroupType.Resource;
            this.schedulerControl1.Location = new Point(0, 0);
            this.schedulerControl1.MenuManager = this.barManager1;
            this.schedulerControl1.Name = "schedulerControl1";
            this.schedulerControl1.OptionsCustomization.AllowAppointmentCreate = UsedAppointmentType.None;
            this.schedulerControl1.OptionsCustomization.AllowAppointmentDelete = UsedAppointmentType.None;
            this.schedulerControl1.OptionsCustomization.AllowAppointmentEdit = UsedAppointmentType.None;
            rangeScaleYear.Enabled = false;
            rangeScaleQuarter.Enabled = false;
            rangeScaleMonth.Enabled = false;
            rangeScaleFixedInterval.DisplayName = "6 Hours";
            rangeScaleFixedInterval.MenuCaption = "&6 Hours";
            rangeScaleFixedInterval.Value = TimeSpan.Parse("06:00:00");
            rangeScaleHour.Enabled = false;
            rangeScale15Minutes.Enabled = false;
            this.schedulerControl1.OptionsRangeControl.Scales.Add(rangeScaleYear);
            this.schedulerControl1.OptionsRangeControl.Scales.Add(rangeScaleQuarter);
            this.schedulerControl1.OptionsRangeControl.Scales.Add(rangeScaleMonth);
            this.schedulerControl1.OptionsRangeControl.Scales.Add(rangeScaleWeek);
            this.schedulerControl1.OptionsRangeControl.Scales.Add(rangeScaleDay);
            this.schedulerControl1.OptionsRangeControl.Scales.Add(rangeScaleFixedInterval);
            this.schedulerControl1.OptionsRangeControl.Scales.Add(rangeScaleHour);
            this.schedulerControl1.OptionsRangeControl.Scales.Add(rangeScale15Minutes);
            this.schedulerControl1.ResourceNavigator.Buttons.Append.Visible = false;
            this.schedulerControl1.ResourceNavigator.Buttons.First.Visible = false;
            this.schedulerControl1.ResourceNavigator.Buttons.Last.Visible = false;
            this.schedulerControl1.ResourceNavigator.Buttons.Next.Visible = false;
            this.schedulerControl1.ResourceNavigator.Buttons.NextPage.Visible = false;
            this.schedulerControl1.ResourceNavigator.Buttons.Prev.Visible = false;
            this.schedulerControl1.ResourceNavigator.Buttons.PrevPage.Visible = false;
            this.schedulerControl1.ResourceNavigator.Buttons.Remove.Visible = false;
            this.schedulerControl1.Size = new Size(503, 411);
            this.schedulerControl1.Start = new DateTime(2011, 10, 17, 0, 0, 0, 0);
            this.schedulerControl1.Storage = this.schedulerStorage1;
            this.schedulerControl1.TabIndex = 0;
            this.schedulerControl1.Text = "schedulerControl1";
            dayTimeRuler.TimeZoneId = "Russian Standard Time";
            dayTimeRuler.UseClientTimeZone = false;
            this.schedulerControl1.Views.DayView.TimeRulers.Add(dayTimeRuler);
            this.schedulerControl1.Views.GanttView.CellsAutoHeightOptions.Enabled = true;
            this.schedulerControl1.Views.GanttView.ResourcesPerPage = 12;
            this.schedulerControl1.Views.GanttView.ShowResourceHeaders = false;
            this.schedulerControl1.Views.TimelineView.AppointmentDisplayOptions.AppointmentAutoHeight = true;
            this.schedulerControl1.Views.TimelineView.AppointmentDisplayOptions.ContinueArrowDisplayType = AppointmentContinueArrowDisplayType.Never;
            this.schedulerControl1.Views.TimelineView.AppointmentDisplayOptions.SnapToCellsMode = AppointmentSnapToCellsMode.Never;
            this.schedulerControl1.Views.TimelineView.AppointmentDisplayOptions.TimeDisplayType = AppointmentTimeDisplayType.Clock;
            this.schedulerControl1.Views.TimelineView.CellsAutoHeightOptions.Enabled = true;
            this.schedulerControl1.Views.TimelineView.NavigationButtonVisibility = NavigationButtonVisibility.Never;
            this.schedulerControl1.Views.TimelineView.ResourcesPerPage = 6;
            timeScaleYear.Enabled = false;
            timeScaleQuarter.Enabled = false;
            timeScaleMonth.Enabled = false;
            timeScaleFixedInterval.DisplayFormat = "HH ->";
            timeScaleFixedInterval.DisplayName = "6 Hours";
            timeScaleFixedInterval.MenuCaption = "6 Hours";
            timeScaleFixedInterval.Value = TimeSpan.Parse("06:00:00");
            timeScaleHour.Enabled = false;
            timeScale15Minutes.Enabled = false;
            this.schedulerControl1.Views.TimelineView.Scales.Add(timeScaleYear);
            this.schedulerControl1.Views.TimelineView.Scales.Add(timeScaleQuarter);
            this.schedulerControl1.Views.TimelineView.Scales.Add(timeScaleMonth);
            this.schedulerControl1.Views.TimelineView.Scales.Add(timeScaleWeek);
            this.schedulerControl1.Views.TimelineView.Scales.Add(timeScaleDay);
            this.schedulerControl1.Views.TimelineView.Scales.Add(timeScaleFixedInterval);
            this.schedulerControl1.Views.TimelineView.Scales.Add(timeScaleHour);
            this.schedulerControl1.Views.TimelineView.Scales.Add(timeScale15Minutes);
            this.schedulerControl1.Views.TimelineView.ShowResourceHeaders = false;
            workWeekTimeRuler.TimeZoneId = "Russian Standard Time";
            workWeekTimeRuler.UseClientTimeZone = false;
            this.schedulerControl1.Views.WorkWeekView.TimeRulers.Add(workWeekTimeRuler);
            // 
            // schedulerStorage1
            // 
            this.schedulerStorage1.AppointmentDependencies.Mappings.DependentId = "Dependent";
            this.schedulerStorage1.AppointmentDependencies.Mappings.ParentId = "Parent";
            this.schedulerStorage1.AppointmentDependencies.Mappings.Type = "Type";
            this.schedulerStorage1.Appointments.CommitIdToDataSource = false;
            this.schedulerStorage1.Appointments.DataSource = this.boundaryTasksBindingSource;
            this.schedulerStorage1.Appointments.Labels.Add(new AppointmentLabel(SystemColors.Window, "None", "&None"));
            this.schedulerStorage1.Appointments.Labels.Add(new AppointmentLabel(Color.FromArgb(128, 255, 128), "Constant", "Constant Boundary"));
            this.schedulerStorage1.Appointments.Labels.Add(new AppointmentLabel(Color.FromArgb(255, 128, 128), "Cyclic", "Cyclic Boundary"));
            this.schedulerStorage1.Appointments.Labels.Add(new AppointmentLabel(Color.FromArgb(128, 128, 255), "Timeseries", "Timeseries Boundary"));
            this.schedulerStorage1.Appointments.Labels.Add(new AppointmentLabel(Color.FromArgb(128, 222, 255, 222), "Constant", "Constant Inactive"));
            this.schedulerStorage1.Appointments.Labels.Add(new AppointmentLabel(Color.FromArgb(128, 255, 222, 222), "Cyclic", "Cyclic Inactive"));
            this.schedulerStorage1.Appointments.Labels.Add(new AppointmentLabel(Color.FromArgb(128, 222, 222, 255), "Timeseries", "Timeseries Inactive"));
            this.schedulerStorage1.Appointments.Mappings.AllDay = "AllDay";
            this.schedulerStorage1.Appointments.Mappings.AppointmentId = "Id";
            this.schedulerStorage1.Appointments.Mappings.Description = "Description";
            this.schedulerStorage1.Appointments.Mappings.End = "EndTime";
            this.schedulerStorage1.Appointments.Mappings.Label = "Label";
            this.schedulerStorage1.Appointments.Mappings.Location = "Location";
            this.schedulerStorage1.Appointments.Mappings.RecurrenceInfo = "RecurrenceInfo";
            this.schedulerStorage1.Appointments.Mappings.ReminderInfo = "ReminderInfo";
            this.schedulerStorage1.Appointments.Mappings.ResourceId = "ResourceId";
            this.schedulerStorage1.Appointments.Mappings.Start = "StartTime";
            this.schedulerStorage1.Appointments.Mappings.Subject = "Subject";
            this.schedulerStorage1.Appointments.Mappings.Type = "EventType";
            this.schedulerStorage1.Resources.CustomFieldMappings.Add(new ResourceCustomFieldMapping("DaysPlanned", "DaysPlanned"));
            this.schedulerStorage1.Resources.DataSource = this.boundaryTreeBindingSource;
            this.schedulerStorage1.Resources.Mappings.Caption = "Description";
            this.schedulerStorage1.Resources.Mappings.Id = "Id";
            this.schedulerStorage1.Resources.Mappings.ParentId = "ParentId";
            this.schedulerStorage1.AppointmentsInserted += new PersistentObjectsEventHandler(this.schedulerStorage1_AppointmentsInserted);
            this.schedulerStorage1.AppointmentsChanged += new PersistentObjectsEventHandler(this.schedulerStorage1_AppointmentsChanged);
            this.schedulerStorage1.AppointmentsDeleted += new PersistentObjectsEventHandler(this.schedulerStorage1_AppointmentsDeleted);
            // 
            // boundaryTasksBindingSource
            // 
            this.boundaryTasksBindingSource.DataMember = "BoundaryTasks";
            this.boundaryTasksBindingSource.DataSource = this.boundariesDataSet;
            // 
            // boundariesDataSet
            // 
            this.boundariesDataSet.DataSetName = "BoundariesDataSet";
            this.boundariesDataSet.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // boundaryTreeBindingSource
            // 
            this.boundaryTreeBindingSource.DataMember = "BoundaryTree";
            this.boundaryTreeBindingSource.DataSource = this.boundariesDataSet;
            // 
            // boundaryTasksTableAdapter
            // 
            this.boundaryTasksTableAdapter.ClearBeforeFill = true;
            // 
            // boundaryTreeTableAdapter
            // 
            this.boundaryTreeTableAdapter.ClearBeforeFill = true;
            // 
            // BoundaryNavigatorView
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.splitContainerControl1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "BoundaryNavigatorView";
            this.Size = new Size(1100, 438);
            this.Load += new EventHandler(this.BoundaryNavigatorView_Load);
            ((ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            ((ISupportInitialize)(this.resourcesTree1)).EndInit();
            ((ISupportInitialize)(this.barManager1)).EndInit();
            ((ISupportInitialize)(this.imageCollection1)).EndInit();
            ((ISupportInitialize)(this.schedulerControl1)).EndInit();
            ((ISupportInitialize)(this.schedulerStorage1)).EndInit();
            ((ISupportInitialize)(this.boundaryTasksBindingSource)).EndInit();
            ((ISupportInitialize)(this.boundariesDataSet)).EndInit();
            ((ISupportInitialize)(this.boundaryTreeBindingSource)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
