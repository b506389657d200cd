// A plain stand-in for the Crystal Reports runtime (CrystalDecisions.*), not the maker's engine.
// It holds only the members that the report classes (BRIROREN.RPP.Data Report/*.cs) and the report screen
// (PaymentConversionTool frmAutodebitReport) call. A report keeps its data table and its parameter values; the
// viewer shows the parameters as text and the rows in a grid. No .rpt design is read: the
// parameter list of each report is seeded from the table below, keyed by its ResourceName.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CrystalDecisions.Shared;

namespace CrystalDecisions.Shared
{
    public interface IParameterField
    {
        ParameterValues CurrentValues { get; set; }
    }

    public abstract class ParameterValue
    {
        internal abstract ParameterValue Copy();
    }

    public class ParameterDiscreteValue : ParameterValue
    {
        public object Value { get; set; }

        internal override ParameterValue Copy()
        {
            return new ParameterDiscreteValue { Value = Value };
        }
    }

    public class ParameterValues : Collection<ParameterValue>
    {
        /// <summary>
        /// A copy holding copies of the values, so later changes to the caller's value objects do
        /// not reach what was applied.
        /// </summary>
        internal ParameterValues Snapshot()
        {
            var values = new ParameterValues();
            foreach (var value in this)
            {
                values.Add(value.Copy());
            }
            return values;
        }
    }

    /// <summary>
    /// Named as the type of a toolbox bitmap only.
    /// </summary>
    public class ExportOptions
    {
    }

    /// <summary>
    /// Named as a parameter type only.
    /// </summary>
    public class RequestContext
    {
    }
}

namespace CrystalDecisions.CrystalReports.Engine
{
    public class ReportDocument : Component
    {
        private DataDefinition dataDefinition;
        private ReportDefinition reportDefinition;

        /// <summary>
        /// Raised when the data source or a parameter value changes, so a viewer can redraw.
        /// </summary>
        internal event EventHandler Changed;

        /// <summary>
        /// The table given to SetDataSource (null before that and after Close).
        /// </summary>
        public DataTable DataSource { get; private set; }

        public DataDefinition DataDefinition
        {
            get
            {
                if (dataDefinition == null)
                {
                    dataDefinition = new DataDefinition(this, ParameterNames());
                }
                return dataDefinition;
            }
        }

        public ReportDefinition ReportDefinition
        {
            get
            {
                if (reportDefinition == null) reportDefinition = new ReportDefinition();
                return reportDefinition;
            }
        }

        public void SetDataSource(DataTable dataTable)
        {
            DataSource = dataTable;
            OnChanged();
        }

        public void Close()
        {
            DataSource = null;
            OnChanged();
        }

        internal virtual IEnumerable<string> ParameterNames()
        {
            return new string[0];
        }

        internal void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ReportClass : ReportDocument
    {
        /// <summary>
        /// The parameters each report design defines, in the order the Parameter_* properties of
        /// the report classes read them by index.
        /// </summary>
        private static readonly Dictionary<string, string[]> ReportParameters = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
        {
            { "AutoDebitPaymentReport.rpt", new[] { "CompanyName", "ApplicantEmail", "TotalInWords", "LogoFilename", "ValueDate", "CustomFooter", "Filename", "TotalTransaction", "TotalPaymentAmount", "MerchantID" } },
            { "ConsentReport.rpt", new[] { "CompanyName", "ApplicantEmail", "TotalInWords", "LogoFilename", "ValueDate", "CustomFooter", "Filename", "TotalTransaction", "TotalPaymentAmount", "ReceivingAccount" } },
            { "RPPPaymentReport.rpt", new[] { "CompanyName", "ApplicantEmail", "TotalInWords", "LogoFilename", "ValueDate", "CustomFooter", "Filename", "TotalTransaction", "TotalPaymentAmount" } },
        };

        public ReportClass()
        {
        }

        public virtual string ResourceName { get; set; }

        public virtual bool NewGenerator { get; set; }

        public virtual string FullResourceName { get; set; }

        internal override IEnumerable<string> ParameterNames()
        {
            string[] names;
            if (ResourceName != null && ReportParameters.TryGetValue(ResourceName, out names)) return names;
            return new string[0];
        }
    }

    public class DataDefinition
    {
        internal DataDefinition(ReportDocument report, IEnumerable<string> parameterNames)
        {
            ParameterFields = new ParameterFieldDefinitions(parameterNames.Select(name => new ParameterFieldDefinition(report, name)));
        }

        public ParameterFieldDefinitions ParameterFields { get; private set; }
    }

    public class ParameterFieldDefinitions
    {
        private readonly List<ParameterFieldDefinition> fields;

        internal ParameterFieldDefinitions(IEnumerable<ParameterFieldDefinition> fields)
        {
            this.fields = fields.ToList();
        }

        public ParameterFieldDefinition this[int index]
        {
            get { return fields[index]; }
        }

        public ParameterFieldDefinition this[string name]
        {
            get
            {
                var field = fields.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
                if (field == null) throw new ArgumentException("Invalid parameter field name: " + name, "name");
                return field;
            }
        }

        internal IEnumerable<ParameterFieldDefinition> All
        {
            get { return fields; }
        }
    }

    public class ParameterFieldDefinition : IParameterField
    {
        private readonly ReportDocument report;
        private ParameterValues values = new ParameterValues();

        internal ParameterFieldDefinition(ReportDocument report, string name)
        {
            this.report = report;
            Name = name;
        }

        internal string Name { get; private set; }

        /// <summary>
        /// A copy of the applied values: clearing or filling it changes nothing until it is
        /// applied.
        /// </summary>
        public ParameterValues CurrentValues
        {
            get { return values.Snapshot(); }
        }

        ParameterValues IParameterField.CurrentValues
        {
            get { return CurrentValues; }
            set { ApplyCurrentValues(value); }
        }

        public void ApplyCurrentValues(ParameterValues currentValues)
        {
            values = currentValues == null ? new ParameterValues() : currentValues.Snapshot();
            report.OnChanged();
        }
    }

    public class ReportDefinition
    {
        internal ReportDefinition()
        {
            // The five bands of a report design: report header, page header, details, report
            // footer, page footer.
            Sections = new Sections(Enumerable.Range(0, 5).Select(i => new Section()));
        }

        public Sections Sections { get; private set; }
    }

    public class Sections
    {
        private readonly List<Section> sections;

        internal Sections(IEnumerable<Section> sections)
        {
            this.sections = sections.ToList();
        }

        public Section this[int index]
        {
            get { return sections[index]; }
        }
    }

    public class Section
    {
        internal Section()
        {
        }
    }
}

namespace CrystalDecisions.ReportSource
{
    using CrystalDecisions.CrystalReports.Engine;

    public interface ICachedReport
    {
        bool IsCacheable { get; set; }
        bool ShareDBLogonInfo { get; set; }
        TimeSpan CacheTimeOut { get; set; }
        ReportDocument CreateReport();
        string GetCustomizedCacheKey(RequestContext request);
    }

    public static class CachedReportConstants
    {
        /// <summary>
        /// The time a cached report is kept (a value chosen for this stand-in).
        /// </summary>
        public static readonly TimeSpan DEFAULT_TIMEOUT = TimeSpan.FromHours(2);
    }
}

namespace CrystalDecisions.Windows.Forms
{
    using CrystalDecisions.CrystalReports.Engine;

    public enum ToolPanelViewType
    {
        None
    }

    /// <summary>
    /// Shows the report's parameters as "Name: value" lines above a grid of its rows.
    /// </summary>
    public class CrystalReportViewer : Control
    {
        private readonly TextBox parameterText;
        private readonly DataGridView grid;
        private ReportDocument report;

        public CrystalReportViewer()
        {
            grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false
            };
            parameterText = new TextBox
            {
                Dock = DockStyle.Top,
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Vertical,
                Height = 120
            };
            Controls.Add(grid);
            Controls.Add(parameterText);
        }

        public int ActiveViewIndex { get; set; }

        public BorderStyle BorderStyle { get; set; }

        public bool EnableRefresh { get; set; }

        public bool ShowCopyButton { get; set; }

        public bool ShowGroupTreeButton { get; set; }

        public bool ShowLogo { get; set; }

        public bool ShowParameterPanelButton { get; set; }

        public bool ShowTextSearchButton { get; set; }

        public ToolPanelViewType ToolPanelView { get; set; }

        public int AllowedExportFormats { get; set; }

        public object ReportSource
        {
            get { return report; }
            set
            {
                if (report != null) report.Changed -= Report_Changed;
                report = value as ReportDocument;
                if (report != null) report.Changed += Report_Changed;
                ShowReport();
            }
        }

        private void Report_Changed(object sender, EventArgs e)
        {
            ShowReport();
        }

        private void ShowReport()
        {
            grid.DataSource = report == null ? null : report.DataSource;
            var text = new StringBuilder();
            if (report != null)
            {
                foreach (var field in report.DataDefinition.ParameterFields.All)
                {
                    var values = field.CurrentValues.OfType<ParameterDiscreteValue>().Select(v => Convert.ToString(v.Value));
                    text.AppendLine(field.Name + ": " + string.Join(", ", values));
                }
            }
            parameterText.Text = text.ToString();
        }
    }
}
