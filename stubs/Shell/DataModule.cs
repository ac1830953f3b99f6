// Stand-in for the shell's data service: the project's tables in memory, read from a project file
// (a DataSet XML of the tables in Project.xsd), with commands that can be undone and the
// "DbTableSynchronizing" topic fired after each command, transaction or undo.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using LANNOLOR.Amelia.DataModule.Interface.EventArgs;
using LANNOLOR.Amelia.DataModule.Interface.Services;
using LANNOLOR.Amelia.Infrastructure.Interface.Enum;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;

namespace LANNOLOR.Amelia.DataModule.Interface.Services
{
    public interface IDataTableContainer
    {
        IMUTable this[string table] { get; }

        IUndoRedoManager UndoRedoManager { get; }

        /// <summary>The coded values of a field, by code; the stand-in keeps one domain a field and ignores the condition.</summary>
        SortedList<int, string> GetDomain(string table, string field, string condition);
    }

    public interface IUndoRedoManager
    {
        void BeginTransaction(IDataTableContainer container);

        void EndTransaction();

        void Undo();
    }

    public interface IMUTable
    {
        IDictionary<string, List<object>> GetMuidAndFieldsWhereOrder(List<string> fields, string where, string orderBy, bool ascending);

        void SetValueByCommand(string muid, string field, object value, object oldValue, bool undoable, bool silent, object tag);
    }

    public interface IMSMBBoundaryTable : IMUTable
    {
        ITimeInterval GetValidityInterval(string muid);
    }

    public interface ITimeInterval
    {
        DateTime Start { get; }

        DateTime End { get; }
    }
}

namespace LANNOLOR.Amelia.DataModule.Interface.EventArgs
{
    public class CommandResultInfo
    {
        public string Field { get; set; }

        public DbAction Action { get; set; }
    }

    /// <summary>The changes of a command: each table with what was done to it.</summary>
    public class DbCmdEventArgs : System.EventArgs
    {
        public Dictionary<string, List<CommandResultInfo>> TableActionMuids { get; } = new Dictionary<string, List<CommandResultInfo>>();
    }
}

namespace LANNOLOR.Amelia.DataModule
{
    public class DataTableContainer : IDataTableContainer
    {
        private readonly Dictionary<string, IMUTable> tables = new Dictionary<string, IMUTable>();
        private readonly WorkItem workItem;
        private readonly UndoRedoManager undoRedo;
        private DataSet project;

        public DataTableContainer(WorkItem workItem)
        {
            this.workItem = workItem;
            undoRedo = new UndoRedoManager(this);
        }

        public IMUTable this[string table] => tables[table];

        public IUndoRedoManager UndoRedoManager => undoRedo;

        /// <summary>Reads a project file: its tables replace the open ones, and nothing is left to undo.</summary>
        public void Open(string file)
        {
            project = new DataSet();
            using (Stream schema = typeof(DataTableContainer).Assembly.GetManifestResourceStream("Project.xsd"))
                project.ReadXmlSchema(schema);
            project.ReadXml(file);

            string folder = Path.GetDirectoryName(Path.GetFullPath(file));
            tables.Clear();
            foreach (DataTable table in project.Tables)
                tables.Add(table.TableName, table.TableName == "msm_BBoundary" ? new BoundaryTable(table, undoRedo, folder) : new MUTable(table, undoRedo));
            undoRedo.Clear();
        }

        public SortedList<int, string> GetDomain(string table, string field, string condition)
        {
            var domain = new SortedList<int, string>();
            foreach (DataRow row in project.Tables["Domain"].Rows)
            {
                if ((string)row["TableName"] == table && (string)row["FieldName"] == field)
                    domain.Add((int)row["Value"], (string)row["Text"]);
            }
            return domain;
        }

        /// <summary>Fires "DbTableSynchronizing" with each changed table and its fields.</summary>
        internal void Synchronizing(IEnumerable<Change> changes)
        {
            var args = new DbCmdEventArgs();
            foreach (Change change in changes)
            {
                string table = change.Row.Table.TableName;
                if (!args.TableActionMuids.TryGetValue(table, out List<CommandResultInfo> infos))
                    args.TableActionMuids.Add(table, infos = new List<CommandResultInfo>());
                infos.Add(new CommandResultInfo { Field = change.Field, Action = DbAction.SetValue });
            }
            workItem.EventTopics["DbTableSynchronizing"].Fire(this, args, workItem, PublicationScope.Global);
        }
    }

    public class MUTable : IMUTable
    {
        private readonly DataTable table;
        private readonly UndoRedoManager undoRedo;

        internal MUTable(DataTable table, UndoRedoManager undoRedo)
        {
            this.table = table;
            this.undoRedo = undoRedo;
        }

        /// <summary>
        /// Each row's MUID with the fields' values (DBNull as null), of the rows the filter
        /// expression keeps, in orderBy's order or else the table's.
        /// </summary>
        public IDictionary<string, List<object>> GetMuidAndFieldsWhereOrder(List<string> fields, string where, string orderBy, bool ascending)
        {
            var rows = new Dictionary<string, List<object>>();
            foreach (DataRow row in table.Select(where, orderBy == null ? null : orderBy + (ascending ? " ASC" : " DESC")))
                rows.Add((string)row["MUID"], fields.Select(field => row[field] == DBNull.Value ? null : row[field]).ToList());
            return rows;
        }

        public void SetValueByCommand(string muid, string field, object value, object oldValue, bool undoable, bool silent, object tag)
        {
            DataRow row = Find(muid);
            var change = new Change(row, field);
            row[field] = value ?? DBNull.Value;
            undoRedo.Execute(change, undoable, silent);
        }

        protected DataRow Find(string muid) => table.Rows.Cast<DataRow>().First(row => (string)row["MUID"] == muid);
    }

    public class BoundaryTable : MUTable, IMSMBBoundaryTable
    {
        private readonly string folder;

        internal BoundaryTable(DataTable table, UndoRedoManager undoRedo, string folder) : base(table, undoRedo)
        {
            this.folder = folder;
        }

        /// <summary>
        /// The ValidityBegin-ValidityEnd period when both are set; else for a time series
        /// (VariationNo 3) the first to last time stamp of its TSConnection file, which must exist.
        /// </summary>
        public ITimeInterval GetValidityInterval(string muid)
        {
            DataRow row = Find(muid);
            if (row["ValidityBegin"] is DateTime begin && row["ValidityEnd"] is DateTime end)
                return new TimeInterval(begin, end);
            if (row["VariationNo"] as int? != 3)
                return null;

            string file = Path.Combine(folder, row["TSConnection"] as string ?? "");
            if (!File.Exists(file))
                throw new FileNotFoundException("The time series file is missing.", file);

            // A line of the file is "time stamp,value".
            DateTime[] stamps = File.ReadAllLines(file).Where(line => line.Trim().Length > 0)
                .Select(line => DateTime.Parse(line.Split(',')[0], CultureInfo.InvariantCulture)).ToArray();
            return new TimeInterval(stamps.First(), stamps.Last());
        }
    }

    internal class TimeInterval : ITimeInterval
    {
        internal TimeInterval(DateTime start, DateTime end)
        {
            Start = start;
            End = end;
        }

        public DateTime Start { get; }

        public DateTime End { get; }
    }

    /// <summary>A field's value before a command changed it.</summary>
    internal class Change
    {
        internal readonly DataRow Row;
        internal readonly string Field;
        internal readonly object OldValue;

        internal Change(DataRow row, string field)
        {
            Row = row;
            Field = field;
            OldValue = row[field];
        }
    }

    /// <summary>The container's undo history: a step is one command, or all commands of a transaction.</summary>
    public class UndoRedoManager : IUndoRedoManager
    {
        private readonly Stack<List<Change>> steps = new Stack<List<Change>>();
        private readonly DataTableContainer container;
        private List<Change> transaction;

        internal UndoRedoManager(DataTableContainer container)
        {
            this.container = container;
        }

        public void BeginTransaction(IDataTableContainer container)
        {
            transaction = new List<Change>();
        }

        /// <summary>Closes the transaction as one step and reports its changes.</summary>
        public void EndTransaction()
        {
            List<Change> step = transaction;
            transaction = null;
            steps.Push(step);
            container.Synchronizing(step);
        }

        /// <summary>Reverts the last step and reports its changes.</summary>
        public void Undo()
        {
            if (steps.Count == 0)
                return;

            List<Change> step = steps.Pop();
            for (int i = step.Count - 1; i >= 0; i--)
                step[i].Row[step[i].Field] = step[i].OldValue;
            container.Synchronizing(step);
        }

        /// <summary>
        /// Records a command: within a transaction it joins the transaction's step; else it is a
        /// step of its own when undoable and is reported unless silent.
        /// </summary>
        internal void Execute(Change change, bool undoable, bool silent)
        {
            if (transaction != null)
            {
                transaction.Add(change);
                return;
            }

            if (undoable)
                steps.Push(new List<Change> { change });
            if (!silent)
                container.Synchronizing(new[] { change });
        }

        internal void Clear()
        {
            steps.Clear();
            transaction = null;
        }
    }
}
