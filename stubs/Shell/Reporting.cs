// Stand-in for the shell's reporting: an engine that writes a configured table's rows to a plain
// text report, and a window that shows a report file.
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using LANNOLOR.Amelia.DataModule.Interface.Services;
using LANNOLOR.Amelia.Tools.Reporting.Interface;
using Microsoft.Practices.CompositeUI;

namespace LANNOLOR.Amelia.Tools.Reporting.Interface
{
    /// <summary>A report: its name, and the table and fields it lists.</summary>
    public class ReportConfiguration
    {
        internal ReportConfiguration(string name, string table, params string[] fields)
        {
            Name = name;
            Table = table;
            Fields = new List<string>(fields);
        }

        public string Name { get; }

        internal string Table { get; }

        internal List<string> Fields { get; }
    }

    public interface IReportingEngine
    {
        List<ReportConfiguration> Configurations { get; }

        ReportConfiguration Configuration { get; set; }

        /// <summary>Writes the configured report and returns its file's path.</summary>
        string Run();
    }

    public interface IReportingView
    {
        /// <summary>Shows the view modally: returns when the user closes it.</summary>
        void ShowDialog();

        void SelectTemplate(string name);

        bool TemplateEditing { get; set; }

        string ReportFileName { get; set; }
    }
}

namespace LANNOLOR.Amelia.Tools.ReportingEngine
{
    public class ReportingEngine : IReportingEngine
    {
        [ServiceDependency]
        public IDataTableContainer DataContainer { get; set; }

        public List<ReportConfiguration> Configurations { get; } = new List<ReportConfiguration>
        {
            new ReportConfiguration("Boundary conditions", "msm_BBoundary", "Description")
        };

        public ReportConfiguration Configuration { get; set; }

        /// <summary>A line a row of the configured table: its MUID and fields, tab-separated.</summary>
        public string Run()
        {
            var lines = new List<string> { Configuration.Name };
            foreach (var row in DataContainer[Configuration.Table].GetMuidAndFieldsWhereOrder(Configuration.Fields, null, "MUID", true))
                lines.Add(row.Key + "\t" + string.Join("\t", row.Value));

            string file = Path.Combine(Path.GetTempPath(), Configuration.Name + ".txt");
            File.WriteAllLines(file, lines);
            return file;
        }
    }
}

namespace LANNOLOR.Amelia.Tools.ReportingUI
{
    /// <summary>A modal window showing a report's text; closing a modal window only hides it, so it can be shown again.</summary>
    public class ReportingView : Form, IReportingView
    {
        private readonly TextBox report = new TextBox
        {
            Multiline = true,
            ReadOnly = true,
            ScrollBars = ScrollBars.Both,
            Dock = DockStyle.Fill,
            Font = new Font(FontFamily.GenericMonospace, 9)
        };

        private string reportFileName;

        public ReportingView()
        {
            Text = "Report";
            Size = new Size(600, 400);
            Controls.Add(report);
        }

        void IReportingView.ShowDialog() => ShowDialog();

        public void SelectTemplate(string name) => Text = "Report - " + name;

        public bool TemplateEditing
        {
            get => !report.ReadOnly;
            set => report.ReadOnly = !value;
        }

        public string ReportFileName
        {
            get => reportFileName;
            set
            {
                reportFileName = value;
                report.Text = File.ReadAllText(value);
            }
        }
    }
}
