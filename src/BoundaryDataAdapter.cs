/*
 * Builds the tree and task tables of a BoundariesDataSet from four data tables (boundaries, water
 * quality boundary properties, runoff projects and HD projects) and writes water quality
 * re-parenting back. Fill assigns tree ids in one pass with static counters: boundaries first,
 * then water quality rows nested under their boundary by muid, then an orphan header if needed,
 * then simulation rows on negative ids. Each task with a real interval widens DtFrom and DtTo.
 * UpdateMovedNodes records a move in the tree and must run before AcceptChange, which writes the
 * new parent muid into each moved water quality row inside one undo transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LANNOLOR.Amelia.DataModule.Interface.Services;

namespace LANNOLOR.Amelia.Tools.BoundaryNavigator
{
    class BoundaryDataAdapter
    {
        /// <summary>
        /// Id given to the next tree row during Fill. It is static, so every adapter instance
        /// shares it; it counts up from 0 for boundary and water quality rows, then down from -2
        /// for simulation rows.
        /// </summary>
        protected static int CrrId;

        /// <summary>
        /// Id given to the next task row; it is reset to 0 by Fill and shared by all instances.
        /// </summary>
        protected static int CrrTaskId;

        /// <summary>
        /// Set when a water quality row's BoundaryID matches no loaded boundary, so that Fill adds
        /// the orphan header row.
        /// </summary>
        protected bool HasOrphanWQ;

        /// <summary>
        /// Prefixed to water quality muids and descriptions to indent them in the tree; GetWqMuid
        /// and UpdateMovedNodes strip exactly this many characters back off.
        /// </summary>
        public const string IndentSpace = "     ";

        /// <summary>
        /// Tree id of the orphan header row and ParentId of unmatched water quality rows;
        /// simulation ids start below it so they never collide.
        /// </summary>
        public const int OrphanWqId = -1;

        /// <summary>
        /// Earliest start and latest end over all tasks that have a real interval; Fill starts them
        /// inverted so the first interval replaces both.
        /// </summary>
        public DateTime DtFrom { get; protected set; }
        public DateTime DtTo { get; protected set; }

        /// <summary>
        /// Unindented muids of the water quality rows moved by the last UpdateMovedNodes call;
        /// AcceptChange reads it.
        /// </summary>
        protected IList<string> MuidsChangeBnd { get; set; }

        /// <summary>
        /// Boundary muid of the row the moved nodes were dropped on.
        /// </summary>
        protected string MuidBndNew4Wqp { get; set; }

        protected IMSMBBoundaryTable BndTable;

        protected IMUTable WqpTable;

        protected IMUTable SimHDTable;

        protected IMUTable SimRunoffTable;

        protected IDataTableContainer DtContainer;

        /// <summary>
        /// Domain code-to-text lists, shared by all instances, used to turn TypeNo and
        /// WQBoundaryTypeNo into display text.
        /// </summary>
        protected static SortedList<int, string> DomainBndType;

        protected static SortedList<int, string> DomainWqpType;

        /// <summary>
        /// Maps each boundary muid to its tree id so that water quality rows can find their
        /// ParentId.
        /// </summary>
        protected IDictionary<string, int> BndIdMuidMapping;
      /// <summary>Gets the muid of a wq component</summary>
      /// <param name="muidUi">muid of a wq component shown on Ui</param>
      /// <returns>the original muid in data source</returns>
      public string GetWqMuid(string muidUi)
        {
            // Removes the indent added by InsertTreeWq, e.g. "     WQ1" gives "WQ1"; the input
            // must be at least IndentSpace long.
            return muidUi.Remove(0, IndentSpace.Length);
        }

        /// <summary>
        /// The default value for time scale
        /// </summary>
        /// <returns></returns>
        public int GetDefaultTimeScale()
        {
            // Whole days of the extent; if Fill found no interval, DtTo is still before DtFrom,
            // the span is negative and the result is 6.
            var totalDays = (this.DtTo - this.DtFrom).Days;
            // Longer spans get smaller scale numbers, e.g. 30 days fails the 360 and 84 tests and
            // passes the 12 test, giving 3; since Days is whole, any span of 1 day gives 5 and 0
            // days gives 6.
            if (totalDays > 360) return 1;
            if (totalDays > 84) return 2;
            if (totalDays > 12) return 3;
            if (totalDays > 1) return 4;
            if (totalDays > 0.125) return 5;
            return 6;
        }

        /// <summary>
        /// Looks up the four tables by name and loads the two type domains; nothing is read into
        /// the dataset until Fill is called.
        /// </summary>
        public BoundaryDataAdapter(IDataTableContainer dContainer)
        {
            this.DtContainer = dContainer;

            BndTable = (IMSMBBoundaryTable) dContainer["msm_BBoundary"];

            WqpTable = dContainer["msm_WQBoundaryProperties"];

            SimRunoffTable = this.DtContainer["msm_RRProject"];

            SimHDTable = this.DtContainer["msm_HDProject"];

            this.BndIdMuidMapping = new Dictionary<string, int>();

            DomainBndType = this.DtContainer.GetDomain("msm_BBoundary", "TypeNo", null);

            DomainWqpType = this.DtContainer.GetDomain("msm_WQBoundaryProperties", "WQBoundaryTypeNo", null);
        }

        public void UpdateMovedNodes(BoundariesDataSet boundary, int nParent, IList<int> mNodes)
        {
            var treeBs = boundary.BoundaryTree;

            // A new list on each call, so AcceptChange writes only the moves recorded by the most
            // recent call.
            this.MuidsChangeBnd = new List<string>();

            for (var i = 0; i < treeBs.Rows.Count; i++)
            {
                var trow = treeBs.Rows[i];

                var nodeId =(int) trow["id"];

                var muidCrr = trow["BoundaryMuid"].ToString();

                // The drop target keeps its muid as shown, because boundary rows carry no indent.
                if (nodeId == nParent)
                {
                    this.MuidBndNew4Wqp = muidCrr;
                }
                else if (mNodes.Contains(nodeId))
                {
                    trow["ParentId"] = nParent;

                    // Moved rows are water quality rows, so the indent is stripped to get the muid
                    // stored in the properties table.
                    muidCrr = muidCrr.Remove(0, IndentSpace.Length);

                    this.MuidsChangeBnd.Add(muidCrr);
                }
            }
        }

        public void AcceptChange()
        {
            var uM = this.DtContainer.UndoRedoManager;

            // Wrapping all writes in one transaction lets the whole move be undone as a single
            // step.
            uM.BeginTransaction(this.DtContainer);
            
            foreach (var muid in this.MuidsChangeBnd)
            {
                this.WqpTable.SetValueByCommand(muid, "BoundaryID", this.MuidBndNew4Wqp, null, true, false, null);
            }

            uM.EndTransaction();
        }

        public void Fill(BoundariesDataSet boundary)
        {
            BoundariesDataSet.BoundaryTreeDataTable tableTree = boundary.BoundaryTree;

            BoundariesDataSet.BoundaryTasksDataTable tableTask = boundary.BoundaryTasks;

            try
            {
                // Resetting the shared counters makes a refill produce the same ids as the first
                // fill.
                BoundaryDataAdapter.CrrId = 0;

                BoundaryDataAdapter.CrrTaskId = 0;

                this.HasOrphanWQ = false;

                this.BndIdMuidMapping.Clear();

                tableTree.Clear();
                tableTask.Clear();

                this.DtFrom = DateTime.MaxValue;
                this.DtTo = DateTime.MinValue;

                IDictionary<string, List<object>> bndRows = this.GetAllBoundaries();

                foreach (var kvb in bndRows)
                {
                    this.InsertTreeBnd(tableTree, kvb.Key, kvb.Value);

                    this.InsertTask(tableTask, kvb.Key, kvb.Value);

                    // Recorded before CrrId is incremented, so the mapping holds the same id that
                    // InsertTreeBnd and InsertTask just used.
                    this.BndIdMuidMapping.Add(kvb.Key, BoundaryDataAdapter.CrrId);

                    BoundaryDataAdapter.CrrId ++;
                }

                IDictionary<string, List<object>> wqRows = this.GetAllWqProperties();

                foreach (var kvw in wqRows)
                {
                    this.InsertTreeWq(tableTree, kvw.Key, kvw.Value);

                    BoundaryDataAdapter.CrrId++;
                }

                if (this.HasOrphanWQ)
                {
                    var crow = tableTree.NewBoundaryTreeRow();
                    // The header row takes id -1, which is the ParentId already given to every
                    // unmatched water quality row.
                    crow.Id = BoundaryDataAdapter.OrphanWqId;
                    crow.BoundaryMuid = Resources.OrphanWqComponentBndHeader;
                    crow.BoundaryType = Resources.OrphanWqComponentBndHeader;
                    tableTree.Rows.Add(crow);
                }

                // Simulation ids are decremented before use, so the first one is -2, the next -3,
                // and so on.
                BoundaryDataAdapter.CrrId = BoundaryDataAdapter.OrphanWqId;

                var simType = "runoff simulation";
                var muidAndRows = this.SimRunoffTable.GetMuidAndFieldsWhereOrder(this.ConcernedRRProjectFields, null, "MUID", true);
                foreach (var kvs in muidAndRows)
                {
                    BoundaryDataAdapter.CrrId--;

                    this.InsertTreeSim(tableTree, kvs.Key, simType, kvs.Value);

                    this.InsertTaskSim(tableTask, kvs.Key, kvs.Value);
                }

                simType = "HD simulation";
                muidAndRows = this.SimHDTable.GetMuidAndFieldsWhereOrder(this.ConcernedHDProjectFields, null, "MUID", true);
                foreach (var kvs in muidAndRows)
                {
                    BoundaryDataAdapter.CrrId--;

                    this.InsertTreeSim(tableTree, kvs.Key, simType, kvs.Value);

                    this.InsertTaskSim(tableTask, kvs.Key, kvs.Value);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        protected void InsertTreeBnd(BoundariesDataSet.BoundaryTreeDataTable table, string mid, IList<Object> fValues)
        {
            var row = table.NewBoundaryTreeRow();

            row.Id = CrrId;

            row.BoundaryMuid = mid;

            row.BoundaryEdit = " ...";

            var ivalue = 0;

            // The TypeNo value is looked up in the boundary domain; a null or non-integer value
            // shows "Unknown".
            row.BoundaryType = fValues[0] != null && int.TryParse(fValues[0].ToString(), out ivalue) ? BoundaryDataAdapter.DomainBndType[ivalue] : "Unknown";

            if (fValues[2] != null && int.TryParse(fValues[2].ToString(), out ivalue))
            {
                // ApplyBoundaryNo of 1 marks the boundary as applied; any other integer marks it
                // not applied, and a missing value leaves the column unset.
                row.BoundaryApplyNo = ivalue==1;
            }

            if (fValues[1] != null) row.BoundaryDescription = fValues[1].ToString();

            table.Rows.Add(row);
        }

        protected void InsertTreeWq(BoundariesDataSet.BoundaryTreeDataTable table, string mid, IList<Object> fValues)
        {
            var row = table.NewBoundaryTreeRow();

            row.Id = CrrId;

            // Water quality muids and descriptions are indented to appear under their boundary.
            row.BoundaryMuid = BoundaryDataAdapter.IndentSpace + mid;

            row.BoundaryEdit = " ...";

            var ivalue = 0;

            row.BoundaryType = fValues[0] != null && int.TryParse(fValues[0].ToString(), out ivalue) ? BoundaryDataAdapter.DomainWqpType[ivalue] : "Unknown";

            if (fValues[1] != null) row.BoundaryDescription = BoundaryDataAdapter.IndentSpace + fValues[1];

            // The third value is BoundaryID; it links the row to a boundary loaded earlier in the
            // same Fill, otherwise the row goes under the orphan header.
            if (fValues[2] != null && this.BndIdMuidMapping.ContainsKey(fValues[2].ToString()))
                row.ParentId = this.BndIdMuidMapping[fValues[2].ToString()];
            else
            {
                this.HasOrphanWQ = true;

                row.ParentId = BoundaryDataAdapter.OrphanWqId;
            }

            table.Rows.Add(row);
        }

        protected void InsertTreeSim(BoundariesDataSet.BoundaryTreeDataTable table, string mid, string simType, IList<Object> fValues)
        {
            var row = table.NewBoundaryTreeRow();

            row.Id = CrrId;

            row.BoundaryMuid = mid;

            row.BoundaryEdit = " ...";

            row.BoundaryType = simType;

            if (fValues[2] != null) row.BoundaryDescription = fValues[2].ToString();

            table.Rows.Add(row);
        }

        protected void InsertTask(BoundariesDataSet.BoundaryTasksDataTable table, string mid, IList<Object> fValues)
        {
            // Values follow ConcernedBoundariesFields, so index 6 is VariationNo and index 2 is
            // ApplyBoundaryNo.
            int? applyType = fValues[6] as int?;

            int? applyValidityNo = fValues[2] as int?;

            ITimeInterval validityTimeInterval;

            // A missing time series file is treated as having no validity interval rather than
            // failing the whole fill.
            try
            {
                validityTimeInterval = this.BndTable.GetValidityInterval(mid);
            }
            catch (System.IO.FileNotFoundException)
            {
                validityTimeInterval = null;
            }

            // Only variation types 1 to 3 become tasks; a missing type or any other value adds no
            // task.
            if (applyType == null || applyType < 1 || applyType > 3) return;

            // A time series boundary without an interval is skipped, while constant and cyclic
            // ones still get the fixed interval below.
            if (applyType == 3 && validityTimeInterval == null) return;

            var row = table.NewBoundaryTasksRow();

            row.Id = CrrTaskId++;

            row.ResourceId = CrrId;

            // Applied boundaries get labels 1 to 3 and unapplied ones 4 to 6, e.g. a cyclic
            // boundary that is not applied gets 2 + 3 = 5; label 0 is kept for simulations.
            row.Label = applyType.Value + (applyValidityNo == 1 ? 0 : 3);

            row.Subject = applyType == 1 ? "Constant" : applyType == 2 ? "Cyclic" : applyType == 3 ? "Timeseries" : "Unknown";

            if (validityTimeInterval != null)
            {
                row.StartTime = validityTimeInterval.Start;
                row.EndTime = validityTimeInterval.End;

                // Only real intervals widen the extent, so the fixed interval in the else branch
                // never stretches the scheduler range.
                if (this.DtFrom > row.StartTime) this.DtFrom = row.StartTime;
                if (this.DtTo < row.EndTime) this.DtTo = row.EndTime;
            }
            else // use virtual timeinterval.
            {
                row.StartTime = new DateTime(1900, 1, 1);
                row.EndTime = new DateTime(2100, 1, 1);
            }

            table.Rows.Add(row);
        }

        protected void InsertTaskSim(BoundariesDataSet.BoundaryTasksDataTable table, string mid, IList<Object> fValues)
        {
            DateTime? start = fValues[0] as DateTime?;

            DateTime? end = fValues[1] as DateTime?;

            // A project needs both computation begin and end to appear as a task; its tree row is
            // added anyway.
            if (!start.HasValue || !end.HasValue) return;

            var row = table.NewBoundaryTasksRow();

            row.Id = CrrTaskId++;

            // The task points at the simulation tree row just inserted, which holds the current
            // negative CrrId.
            row.ResourceId = CrrId;

            row.Label = 0;

            row.Subject = "Simulation";

            row.StartTime = start.Value;

            row.EndTime = end.Value;

            if (this.DtFrom > start) this.DtFrom = start.Value;

            if (this.DtTo < end) this.DtTo = end.Value;

            table.Rows.Add(row);
        }

        /// <summary>
        /// Reorders rows in place: grouped by the integer at idColumn in ascending order, then by
        /// muid within each group; a null or non-integer value sorts last under int.MaxValue. E.g.
        /// A(type 2), B(type 1), C(type 2) comes back as B, A, C.
        /// </summary>
        protected void ReSorted(IDictionary<string, List<object>> rows, int idColumn)
        {
            var dictionary = new SortedDictionary<int, SortedDictionary<string, List<object>>>();

            foreach (var row in rows)
            {
                int id = (row.Value[idColumn] as int?) ?? int.MaxValue;

                if (!dictionary.ContainsKey(id))
                    dictionary.Add(id, new SortedDictionary<string, List<object>>());

                dictionary[id].Add(row.Key, row.Value);
            }

            // The same dictionary is cleared and refilled, so callers keep their reference while
            // seeing the new order.
            rows.Clear();

            foreach (var pair in dictionary.SelectMany(trow => trow.Value))
                rows.Add(pair);
        }

        public List<string> ConcernedRRProjectFields
        {
            get { return new List<string> { "ComputationBegin", "ComputationEnd", "Description" }; }
        }

        public List<string> ConcernedHDProjectFields
        {
            get { return new List<string> { "ComputationBegin", "ComputationEnd", "Description" }; }
        }

        public List<string> ConcernedBoundariesFields
        {
            // Value indexes used by InsertTreeBnd and InsertTask depend on this order; the
            // presenter also uses the list to decide which field edits matter.
            get { return new List<string>
                    {
                        "TypeNo", "Description", "ApplyBoundaryNo", 
                        "ValidityIntervalNo", "ValidityBegin", "ValidityEnd",
                        "VariationNo", "TSConnection"
                    }; 
            }
        }
        protected IDictionary<string, List<object>> GetAllBoundaries()
        {
            var rows = this.BndTable.GetMuidAndFieldsWhereOrder(ConcernedBoundariesFields, null, null, true);

            // Column 0 is TypeNo, so boundaries are grouped by type before Fill assigns their ids.
            ReSorted(rows, 0);

            return rows;
        }

        public List<string> ConcernedWqpFields
        {
            get { return new List<string>{"WQBoundaryTypeNo", "Description", "BoundaryID"}; }
        }

        protected IDictionary<string, List<object>> GetAllWqProperties()
        {
            var rows = this.WqpTable.GetMuidAndFieldsWhereOrder(this.ConcernedWqpFields, null, null, true);

            ReSorted(rows, 0);

            return rows;
        }
    }
}
