/*
 * Defines a typed DataSet by hand with two tables, BoundaryTree and BoundaryTasks. Each table is a
 * DataTable subclass that declares its columns in its constructor. Each also has a matching
 * DataRow subclass that reads and writes those columns through typed properties. The DataSet
 * constructor creates both tables once and adds them to Tables, so the typed properties and the
 * Tables collection hold the same instances. Each table overrides GetRowType and
 * NewRowFromBuilder, so NewRow, and the typed New…Row wrapper over it, give the matching row
 * class. Two adapter classes in a separate namespace carry only a ClearBeforeFill flag.
 */
using System;
using System.Data;

namespace LANNOLOR.Amelia.Tools.BoundaryNavigator
{
    /// <summary>
    /// The navigator's typed data set, filled by BoundaryDataAdapter: BoundaryTree holds the tree
    /// rows (the scheduler's resources) and BoundaryTasks the timeline bars (its appointments).
    /// </summary>
    public class BoundariesDataSet : DataSet
    {
        public BoundariesDataSet()
        {
            // Each property is assigned inside the Tables.Add call, so the typed accessor and the
            // collection's entry are the same table. Adding a second table with an existing name
            // would throw DuplicateNameException.
            Tables.Add(BoundaryTree = new BoundaryTreeDataTable());
            Tables.Add(BoundaryTasks = new BoundaryTasksDataTable());
        }

        public BoundaryTreeDataTable BoundaryTree { get; }

        public BoundaryTasksDataTable BoundaryTasks { get; }

        public class BoundaryTreeDataTable : DataTable
        {
            /// <summary>
            /// The base name is the key under which the table appears in the DataSet's Tables
            /// collection, for example Tables["BoundaryTree"].
            /// </summary>
            public BoundaryTreeDataTable() : base("BoundaryTree")
            {
                // No column sets AllowDBNull to false or a default value, so a new row holds
                // DBNull in every column until each one is assigned.
                Columns.Add("Id", typeof(int));
                Columns.Add("ParentId", typeof(int));
                Columns.Add("BoundaryMuid", typeof(string));
                Columns.Add("BoundaryType", typeof(string));
                Columns.Add("BoundaryDescription", typeof(string));
                Columns.Add("BoundaryEdit", typeof(string));
                Columns.Add("BoundaryApplyNo", typeof(bool));
            }

            /// <summary>
            /// NewRow only creates a detached row with this table's columns. The row is not part of
            /// Rows until the caller passes it to Rows.Add.
            /// </summary>
            public BoundaryTreeRow NewBoundaryTreeRow()
            {
                // The cast holds because DataTable builds every new row through the
                // NewRowFromBuilder override below.
                return (BoundaryTreeRow)NewRow();
            }

            /// <summary>
            /// Keeps the row type the table reports in step with the class that NewRowFromBuilder
            /// creates.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(BoundaryTreeRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new BoundaryTreeRow(builder);
            }
        }

        public class BoundaryTreeRow : DataRow
        {
            internal BoundaryTreeRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>
            /// Each getter casts the stored value directly, so reading a column that still holds
            /// DBNull throws InvalidCastException. Setters go through the indexer, which converts
            /// or rejects values by the column's type.
            /// </summary>
            public int Id { get { return (int)this["Id"]; } set { this["Id"] = value; } }
            public int ParentId { get { return (int)this["ParentId"]; } set { this["ParentId"] = value; } }
            public string BoundaryMuid { get { return (string)this["BoundaryMuid"]; } set { this["BoundaryMuid"] = value; } }
            public string BoundaryType { get { return (string)this["BoundaryType"]; } set { this["BoundaryType"] = value; } }
            public string BoundaryDescription { get { return (string)this["BoundaryDescription"]; } set { this["BoundaryDescription"] = value; } }
            public string BoundaryEdit { get { return (string)this["BoundaryEdit"]; } set { this["BoundaryEdit"] = value; } }
            public bool BoundaryApplyNo { get { return (bool)this["BoundaryApplyNo"]; } set { this["BoundaryApplyNo"] = value; } }
        }

        public class BoundaryTasksDataTable : DataTable
        {
            public BoundaryTasksDataTable() : base("BoundaryTasks")
            {
                Columns.Add("Id", typeof(int));
                // ResourceId is a plain int column; nothing in this table ties it to a row of
                // BoundaryTree.
                Columns.Add("ResourceId", typeof(int));
                Columns.Add("Label", typeof(int));
                Columns.Add("Subject", typeof(string));
                Columns.Add("StartTime", typeof(DateTime));
                Columns.Add("EndTime", typeof(DateTime));
            }

            public BoundaryTasksRow NewBoundaryTasksRow()
            {
                return (BoundaryTasksRow)NewRow();
            }

            protected override Type GetRowType()
            {
                return typeof(BoundaryTasksRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new BoundaryTasksRow(builder);
            }
        }

        public class BoundaryTasksRow : DataRow
        {
            internal BoundaryTasksRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>
            /// These properties follow the same pattern as BoundaryTreeRow. StartTime and EndTime
            /// are stored as given, and nothing here checks that EndTime is later than StartTime.
            /// </summary>
            public int Id { get { return (int)this["Id"]; } set { this["Id"] = value; } }
            public int ResourceId { get { return (int)this["ResourceId"]; } set { this["ResourceId"] = value; } }
            public int Label { get { return (int)this["Label"]; } set { this["Label"] = value; } }
            public string Subject { get { return (string)this["Subject"]; } set { this["Subject"] = value; } }
            public DateTime StartTime { get { return (DateTime)this["StartTime"]; } set { this["StartTime"] = value; } }
            public DateTime EndTime { get { return (DateTime)this["EndTime"]; } set { this["EndTime"] = value; } }
        }
    }
}

namespace LANNOLOR.Amelia.Tools.BoundaryNavigator.BoundariesDataSetTableAdapters
{
    /// <summary>The designer's adapter of BoundaryTree; BoundaryDataAdapter fills the table.</summary>
    public class BoundaryTreeTableAdapter
    {
        public bool ClearBeforeFill { get; set; }
    }

    /// <summary>The designer's adapter of BoundaryTasks; BoundaryDataAdapter fills the table.</summary>
    public class BoundaryTasksTableAdapter
    {
        public bool ClearBeforeFill { get; set; }
    }
}
