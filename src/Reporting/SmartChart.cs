/*
 * Turns a job's aggregated result codes into chart data and Chart.js markup for a report. Each
 * SmartChart subclass copies references to the job's Results, GroupResults, Deltas, ExtraData and
 * Total in the base constructor, and its Calculate then fills Source with code-to-count pairs,
 * flagging some codes in NotesOnly or GraphicOnlyCodes. ChartMap maps a chart name to its subclass
 * and IconMap maps the same names to SVG icons. ChartJSCanvas takes labels and DataSet series,
 * converts counts to percentages of the record total, and emits the canvas tag and script text.
 * Deltas is static, so every instance reads whichever job was constructed last, and Calculate can
 * run only once per instance because Source.Add throws on a repeated key.
 */
using ListwarePlus.DataAggregation;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace ListwarePlus.Reporting
{
    /// <summary>
    /// Holds report header text fields as settable strings; the parameterless constructor leaves
    /// all of them null.
    /// </summary>
    public class HeaderData
    {
        public string Client { get; set; }
        public string IDENT { get; set; }
        public string JobDescription { get; set; }
        public string Contacts { get; set; }
        public string InputFileName { get; set; }
        public string ClientIdent { get; set; }
        public string Processor { get; set; }
        public HeaderData() { }
    }
    /// <summary>
    /// Pairs a named DataTable with a chart type; toc_map gives table-of-contents labels for four
    /// table codes, and reading any other code through its indexer throws KeyNotFoundException.
    /// </summary>
    public class mdRCTable
    {
        public string tableName { get; set; }
        public System.Data.DataTable rcTable { get; set; }
        public string chartType { get; set; }
        public bool percentChart { get; set; }
        // map table of contents labels for specific data tables
        public Dictionary<string, string> toc_map = new Dictionary<string, string>
        {
            {"Address-V", "Valid Address Levels" },
            {"PS01", "Phone Validity Levels"},
            {"Email-VS", "Email Validity Levels" },
            {"NS01", "Names Parsed"}
        };
        public mdRCTable() { }
        /// <summary>
        /// percentChart is not set here, so it stays false until it is assigned.
        /// </summary>
        public mdRCTable(string tn, System.Data.DataTable dt, string ct)
        {
            this.tableName = tn;
            this.rcTable = dt;
            this.chartType = ct;
        }
    }
    /// <summary>
    /// One Chart.js series: a count, a background colour and a border colour per point, plus a
    /// label and a border width for the whole series.
    /// </summary>
    public class DataSet {
        public string label;
        public List<int> data = new List<int>();
        public List<string> backgroundColor = new List<string>();
        public List<string> borderColor = new List<string>();
        public int borderWidth;
        /// <summary>
        /// Splits each tuple into three parallel lists, so index i of data, backgroundColor and
        /// borderColor always describes the same point; the colour strings are later joined into
        /// JavaScript as they are, so they must already be valid JavaScript values such as quoted
        /// strings.
        /// </summary>
        public DataSet(string label, int borderWidth, List<(int, string, string)> dataPoints) {
            this.label = label;
            this.borderWidth = borderWidth;
            foreach ((int, string, string) d in dataPoints) {
                data.Add(d.Item1);
                backgroundColor.Add(d.Item2);
                borderColor.Add(d.Item3);
            }
        }
    }
    /// <summary>
    /// Builds one Chart.js chart: the constructor computes the datasets, legend and scales text,
    /// and getCanvasElement and getScriptElement then return the HTML to embed, tied together by
    /// the shared name.
    /// </summary>
    public class ChartJSCanvas {
        /// <summary>
        /// labels holds one pre-quoted, comma-separated string, e.g. ["A","B"] becomes "A", "B"
        /// with the quotes kept, ready to drop inside a JavaScript array.
        /// </summary>
        public string 
            name, 
            type, 
            labels;
        public int longestLabelLength;
        public List<DataSet> dataSets;
        private string 
            dataSetsString = "datasets: [",
            legendOptionSetting, 
            scalesOptionSetting;
        /// <summary>
        /// Each entry is prefixed to an emitted fragment to lay out the script; getScriptElement
        /// reads indices up to 9, so the list needs at least ten entries.
        /// </summary>
        private List<string> indentLevels;
        /// <summary>
        /// Per label position, the sum of that position's percentages across all datasets; it
        /// measures how tall a stacked column is.
        /// </summary>
        private List<decimal>
            dataSetsTotals = new List<decimal>();
        /// <summary>
        /// Tolerance band around 100 so that percentages that should total exactly 100 but carry
        /// decimal rounding still count as full.
        /// </summary>
        private decimal 
            roughly100Max = 100.1m,
            roughly100Min = 99.9m;
        /// <summary>
        /// True when the tallest column total lies strictly between 99.9 and 100.1.
        /// </summary>
        private bool allRoughly100Max;
        /// <summary>
        /// Throws if labels is empty (Aggregate needs one element), if totalRecords is 0 (decimal
        /// division), or if no dataset holds any data (Max of an empty list).
        /// </summary>
        public ChartJSCanvas(string name, string type, List<string> labels, List<DataSet> dataSets, List<string> indentLevels, long totalRecords) {
            this.name = name;
            this.type = type;
            // labels starts as null, and null plus a string yields just the string, so this builds
            // the field from scratch.
            this.labels += "\"" + string.Join("\", \"", labels.ToArray()) + "\"";
            this.dataSets = dataSets;
            this.indentLevels = indentLevels;
            // Replaces the current pick only when a label is strictly longer, so on a tie the
            // earliest label wins.
            string longestLabel = labels.Aggregate((currentLongest, nextLabel) => {
                return nextLabel.Length > currentLongest.Length 
                    ? nextLabel
                    : currentLongest;
            });
            longestLabelLength = longestLabel.Length;

            foreach(DataSet ds in this.dataSets) {
                // Counts become percentages of totalRecords; the decimal cast keeps fractions,
                // e.g. 25 of 200 gives 12.5 rather than 0.
                decimal[] 
                    percentsArray = ds.data.Select(count => ((decimal) count / totalRecords) * 100).ToArray();
                    
                // Adds position-wise across datasets, e.g. series [40, 10] and [60, 5] give totals
                // [100, 15].
                for (int i = 0; i < percentsArray.Length; i++) {
                    if (dataSetsTotals.Count <= i) {
                        dataSetsTotals.Add(percentsArray[i]);
                    }
                    else {
                        dataSetsTotals[i] += percentsArray[i];
                    }
                }
                // The invariant culture always writes a period as the decimal separator, which
                // JavaScript needs whatever the server locale is.
                List<string> percentStrings = percentsArray.Select(d => d.ToString(CultureInfo.InvariantCulture)).ToList();
                dataSetsString += "{";
                dataSetsString += this.indentLevels[6] + "label: '" + ds.label + "',";
                dataSetsString += this.indentLevels[6] + "data: [" + string.Join(", ", percentStrings) + "],";
                dataSetsString += this.indentLevels[6] + "backgroundColor: [" + string.Join(", ", ds.backgroundColor.ToArray()) + "],";
                dataSetsString += this.indentLevels[6] + "borderColor: [" + string.Join(", ", ds.borderColor.ToArray()) + "],";
                dataSetsString += this.indentLevels[6] + $"borderWidth: {ds.borderWidth}";
                dataSetsString += this.indentLevels[5] + "},";
            }
            // For example, three segments of 33.333… each sum to 99.999…, which falls inside the
            // band, so the y axis is capped at 100.
            allRoughly100Max = roughly100Min < dataSetsTotals.Max() && dataSetsTotals.Max() < roughly100Max;

            // Drops the comma left after the last dataset object before the array is closed.
            dataSetsString = dataSetsString.Substring(0, dataSetsString.Length - 1);
            dataSetsString += "]";

            // A plain bar chart hides the legend and labels y ticks with a percent sign, capping
            // the axis at 100 only when columns reach about 100.
            if (this.type == "bar") {
                legendOptionSetting = this.indentLevels[7] + "display: false";
                scalesOptionSetting = this.indentLevels[6] + "y: { beginAtZero: true,";
                scalesOptionSetting += "ticks: { callback: function(value, index, ticks) { return value + '%'; } }";
                scalesOptionSetting += allRoughly100Max 
                    ? ", max: 100" // uplifts graph will not take the max(100) value for some reason
                    : "";
                scalesOptionSetting += " }";
            }
            else if (this.type == "stacked-bar") {
                // Stacked bars put the legend on the right, widened to the measured text width of
                // the longest label plus 70 pixels.
                legendOptionSetting = this.indentLevels[7] + "position: 'right',";
                // ctx here is the JavaScript canvas context that getScriptElement declares before
                // the Chart is created, so this text works only inside that script.
                legendOptionSetting += this.indentLevels[7] + $"maxWidth: Math.ceil(ctx.measureText('{longestLabel}').width) + 70,";
                legendOptionSetting += this.indentLevels[7] + $"labels: {{ usePointStyle: true }}";

                scalesOptionSetting = this.indentLevels[6] + "x: { stacked: true }, y: { beginAtZero: true, stacked: true, ";
                scalesOptionSetting += "ticks: { callback: function(value, index, ticks) { return value + '%'; } }";
                scalesOptionSetting += allRoughly100Max 
                    ? ", max: 100"
                    : "";
                scalesOptionSetting += " }";
            }
            else {
                // Any other type, such as a pie, gets the right-side legend and an empty scales
                // block, since it has no axes.
                legendOptionSetting = this.indentLevels[7] + "position: 'right',";
                legendOptionSetting += this.indentLevels[7] + $"maxWidth: Math.ceil(ctx.measureText('{longestLabel}').width) + 70,";
                legendOptionSetting += this.indentLevels[7] + $"labels: {{ usePointStyle: true }}";
                scalesOptionSetting = "";
            }
            // Chart.js has no stacked-bar type, so the name is rewritten to bar only after the
            // branches above have chosen the stacked options; moving this earlier would lose the
            // stacking.
            if (this.type == "stacked-bar") {
                this.type = "bar";
            }
        }
        /// <summary>
        /// The id must equal the one the script looks up with getElementById, so both come from the
        /// same name.
        /// </summary>
        public string getCanvasElement() {
            return "<canvas id=\"" + this.name + "\"/>";
        }
        /// <summary>
        /// Assembles the full script: it gets the 2D context, creates the chart with the labels and
        /// datasets built in the constructor, and adds tooltips that show values to two decimals
        /// with a percent sign.
        /// </summary>
        public string getScriptElement() {
            string scriptStart = this.indentLevels[0] + "<script>";
            string chartObject = this.indentLevels[3] + $"var ctx = document.getElementById('{this.name}').getContext('2d');\n";
            // The JavaScript variable is the chart name with spaces removed, so two charts whose
            // names differ only in spaces would share one variable.
            chartObject += this.indentLevels[3] + $"var {this.name.Replace(" ", "")} = new Chart(ctx, {{";
            chartObject += this.indentLevels[4] + $"type: '{this.type}',";
            chartObject += this.indentLevels[4] + $"data: {{";
            chartObject += this.indentLevels[5] + $"labels: [{this.labels}],";
            chartObject += this.indentLevels[5] + $"{this.dataSetsString},";
            chartObject += this.indentLevels[4] + $"}},";
            chartObject += this.indentLevels[4] + $"options: {{";
            chartObject += this.indentLevels[5] + $"plugins: {{";
            chartObject += this.indentLevels[6] + $"tooltip: {{";
            chartObject += this.indentLevels[7] + $"callbacks: {{";
            chartObject += this.indentLevels[8] + $"label: (context) => {{";
            // formattedValue is parsed back to a number so it can be shown with exactly two
            // decimals, e.g. 12.5 is shown as 12.50%.
            chartObject += this.indentLevels[9] + $"return Number.parseFloat(context.formattedValue).toFixed(2) + '%';";
            chartObject += this.indentLevels[8] + "},";
            chartObject += this.indentLevels[8] + $"title: (context) => {{";
            chartObject += this.indentLevels[9] + $"return context[0].label;";
            chartObject += this.indentLevels[8] + $"}}";
            chartObject += this.indentLevels[7] + $"}}";
            chartObject += this.indentLevels[6] + $"}},";
            // The legend text from the constructor is empty of keys except display: false for
            // plain bars and position, width and point-style settings otherwise.
            chartObject += this.indentLevels[6] + $"legend: {{ {this.legendOptionSetting}";
            chartObject += this.indentLevels[6] + $"}}"; 
            chartObject += this.indentLevels[5] + $"}},";
            chartObject += this.indentLevels[5] + $"scales: {{ ";
            // For non-axis charts scalesOptionSetting is empty, leaving scales: { } in the script.
            chartObject += this.indentLevels[6] + $"{this.scalesOptionSetting}";
            chartObject += this.indentLevels[5] + $"}}";
            chartObject += this.indentLevels[4] + $"}}"; 
            chartObject += this.indentLevels[3] + $"}});";
            string scriptEnd = this.indentLevels[0] + "</script>";
            return scriptStart + chartObject + scriptEnd;
        }
    }
    /// <summary>
    /// Base of every chart: subclasses choose how to bucket the job's codes in Calculate and may
    /// change ChartType and the labelling collections in their constructors.
    /// </summary>
    public abstract class SmartChart {
        /// <summary>
        /// Fills Source from the job data; it uses Dictionary.Add, so a second call on the same
        /// instance throws on the first repeated code.
        /// </summary>
        public abstract void Calculate();
        public string Name { get; set; }
        public string Icon { get; protected set; }
        /// <summary>
        /// Output of Calculate: report code to record count, in insertion order.
        /// </summary>
        public Dictionary<string, int> Source;
        public Dictionary<string, string> CustomDataLabels { get; protected set; }
        /// <summary>
        /// Left null by the base constructor; only a subclass that sets it, such as SummaryChart,
        /// has series labels.
        /// </summary>
        public List<string> CustomSeriesLabels { get; protected set; }
        public string Service { get; set; }
        /// <summary>
        /// The setter rejects 0 but accepts negative values; Total is the denominator for uplift
        /// shares and the base for every missing-record count.
        /// </summary>
        public int Total
        {
            get { return _total; }
            set
            {
                if (value == 0)
                {
                    throw new Exception("Total cannot be 0");
                }
                _total = value;
            }
        }
        // If this was changed to yes, there is a chance all counts/data labels will 
        // be blank. The only time this happens is when a `SmartChart` is missing data, 
        // and it is explicitly silenced because I didn't want the extra space/clutter in 
        // the codes we "know" could be empty.
        public bool RenderAll { get; protected set; } = true;
        /// <summary>
        /// Codes a subclass flags while still putting them in Source; consumers must check this set
        /// to tell them apart from ordinary chart data.
        /// </summary>
        public HashSet<string> NotesOnly { get; protected set; } = new HashSet<string>();
        /// <summary>
        /// Like NotesOnly, a set of flagged Source codes; SummaryChart adds its invalid and missing
        /// codes here.
        /// </summary>
        public HashSet<string> GraphicOnlyCodes { get; protected set; } = new HashSet<string>();
        public string ChartType { get; set; }

        /// <summary>
        /// The job's per-code counts, held by reference; as a SortedDictionary it iterates in key
        /// order of the default string comparer, which sets the slice order in GeocodingChart.
        /// </summary>
        readonly protected SortedDictionary<string, int> Results;
        /// <summary>
        /// The job's counts keyed by combined code strings; subclasses classify each key by the
        /// substrings it contains.
        /// </summary>
        readonly protected SortedDictionary<string, int> GroupResults;

        // a static dictionary so we can record the deltas
        public static SortedDictionary<string, int> Deltas;

        /// <summary>
        /// Starts at 1 so Total is never 0 before the constructor assigns the job's value.
        /// </summary>
        private int _total = 1;

        /// <summary>
        /// The constructor replaces this with the job's dictionary; subclasses index the DCS and
        /// AddressType keys directly, which throws when a key is absent.
        /// </summary>
        public Dictionary<string, List<string>> ExtraData = new Dictionary<string, List<string>>();
        /// <summary>
        /// Copies references, not contents, from the job, so Calculate reads the job's own
        /// collections; ChartType defaults to pie until a subclass constructor changes it.
        /// </summary>
        protected SmartChart(Job j, String name, List<Tuple<string, string>> map = null )
        {
            ChartType = ReportGenerator.PIE;
            Name = name;
            string icon = null;
            // TryGetValue sets icon to null for a name not in IconMap, so Icon can be null.
            IconMap.TryGetValue(name, out icon);
            Icon = icon;
            Service = j.ServiceName;
            Source = new Dictionary<string, int>();
            Results = j.Results;
            GroupResults = j.GroupResults;
            // Assigning the static field here means every chart, including ones built earlier for
            // another job, now reads this job's deltas.
            Deltas = j.Deltas;
            CustomDataLabels = new Dictionary<string, string>();
            // int.Parse throws on a non-numeric TotalRecords, and a value of "0" is rejected by
            // the Total setter.
            Total = int.Parse(j.TotalRecords);
            ExtraData = j.ExtraData;
        }


        // *** FUNCTIONAL SUPPORT METHODS ***
        #region ToString & Equals
        public override string ToString() { return "Smart Chart: " + Name; }
        /// <summary>
        /// The as cast yields null for objects of other types, which the typed overload answers
        /// with false.
        /// </summary>
        public override bool Equals(Object obj) { return Equals(obj as SmartChart); }
        public bool Equals(SmartChart other) {
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // This supports the legacy code
            if (GetType() != other.GetType()) { return false; }
            // Equal only when the runtime type and Name match and both use the very same Source
            // instance; each constructor makes a new Source, so two separately built charts are
            // never equal.
            return Name == other.Name && ReferenceEquals(Source, other.Source); 
        }
        /// <summary>
        /// Uses is null rather than == so the check does not call this operator again and recurse.
        /// </summary>
        public static bool operator ==(SmartChart left, SmartChart right) { 
            if (left is null) {
                return right is null; // if one is true, but not the other
            }
            return left.Equals(right);
        }
        public static bool operator !=(SmartChart left, SmartChart right) { return !(left == right); }
        #endregion

        #region Maps
        /// <summary>
        /// Maps each chart name to the SmartChart subclass that computes it; the two phone names
        /// share PhoneChart, and each listed subclass has a constructor taking a Job and a name.
        /// </summary>
        public static Dictionary<string, System.Type> ChartMap = new Dictionary<string, Type>
        {
            // Personator Map
            { "Validation Summary", typeof(SummaryChart) },


            // Global Phone Map
            { "Phone Validity Levels", typeof(PhoneChart) },
            { "Global Phone Validity Levels", typeof(PhoneChart) },


            // Email Map
            { "Email Validity Levels", typeof(EmailChart) },
            { "Email DCS", typeof(EmailDCSChart) },
            { "Email Uplifts", typeof(EmailUpliftsChart) },


            // Cross Map
            { "Contact Cross Matching Results", typeof(CrossChart) },


            // Address Map
            { "Address Uplifts", typeof(AddressUpliftsChart) },
            { "Verified Address Levels", typeof(GlobalAddressChart) },
            { "Valid Address Levels", typeof(AddressChart) }, // Refactored Factual US
            { "Geocoding Levels", typeof(GeocodingChart) },
            { "Contact Data Append Rates", typeof(ContactAppendChart) },
            { "PropertyLookup Match Levels", typeof(PropertyMatchChart) },
            { "Address Types", typeof(AddressTypeChart) }
        };
        #endregion
        #region Static SVG Icons
        /// <summary>
        /// Read once while ReportIcons is built; static initializers run in textual order, so
        /// changing IconSize afterwards does not resize the icon strings.
        /// </summary>
        public static int IconSize = 35;
		/// <summary>
		/// SVG markup for white-filled icons keyed by a short name; width and height come from
		/// IconSize.
		/// </summary>
		public static Dictionary<string, string> ReportIcons = new Dictionary<string, string>
		{
            {"House", $@"<svg xmlns=""http://www.w3.org/2000/svg"" width=""{IconSize}"" height=""{IconSize}"" fill=""white"" class=""bi bi-house-fill"" viewBox=""0 0 16 16"">  <path fill-rule=""evenodd"" d=""m8 3.293 6 6V13.5a1.5 1.5 0 0 1-1.5 1.5h-9A1.5 1.5 0 0 1 2 13.5V9.293l6-6zm5-.793V6l-2-2V2.5a.5.5 0 0 1 .5-.5h1a.5.5 0 0 1 .5.5z""/>  <path fill-rule=""evenodd"" d=""M7.293 1.5a1 1 0 0 1 1.414 0l6.647 6.646a.5.5 0 0 1-.708.708L8 2.207 1.354 8.854a.5.5 0 1 1-.708-.708L7.293 1.5z""/></svg>"},
            {"Layers", $@"<svg xmlns=""http://www.w3.org/2000/svg"" width=""{IconSize}"" height=""{IconSize}"" fill=""white"" class=""bi bi-stack"" viewBox=""0 0 16 16"">  <path d=""m14.12 10.163 1.715.858c.22.11.22.424 0 .534L8.267 15.34a.598.598 0 0 1-.534 0L.165 11.555a.299.299 0 0 1 0-.534l1.716-.858 5.317 2.659c.505.252 1.1.252 1.604 0l5.317-2.66zM7.733.063a.598.598 0 0 1 .534 0l7.568 3.784a.3.3 0 0 1 0 .535L8.267 8.165a.598.598 0 0 1-.534 0L.165 4.382a.299.299 0 0 1 0-.535L7.733.063z""/>  <path d=""m14.12 6.576 1.715.858c.22.11.22.424 0 .534l-7.568 3.784a.598.598 0 0 1-.534 0L.165 7.968a.299.299 0 0 1 0-.534l1.716-.858 5.317 2.659c.505.252 1.1.252 1.604 0l5.317-2.659z""/></svg>"},
            {"Envelope", $@"<svg xmlns=""http://www.w3.org/2000/svg"" width=""{IconSize}"" height=""{IconSize}"" fill=""white"" class=""bi bi-envelope-fill"" viewBox=""0 0 16 16"">  <path d=""M.05 3.555A2 2 0 0 1 2 2h12a2 2 0 0 1 1.95 1.555L8 8.414.05 3.555ZM0 4.697v7.104l5.803-3.558L0 4.697ZM6.761 8.83l-6.57 4.027A2 2 0 0 0 2 14h12a2 2 0 0 0 1.808-1.144l-6.57-4.027L8 9.586l-1.239-.757Zm3.436-.586L16 11.801V4.697l-5.803 3.546Z""/></svg>"},
            { "Phone", $@"<svg xmlns=""http://www.w3.org/2000/svg"" width=""{IconSize}"" height=""{IconSize}"" fill=""white"" class=""bi bi-telephone-fill"" viewBox=""0 0 16 16"">  <path fill-rule=""evenodd"" d=""M1.885.511a1.745 1.745 0 0 1 2.61.163L6.29 2.98c.329.423.445.974.315 1.494l-.547 2.19a.678.678 0 0 0 .178.643l2.457 2.457a.678.678 0 0 0 .644.178l2.189-.547a1.745 1.745 0 0 1 1.494.315l2.306 1.794c.829.645.905 1.87.163 2.611l-1.034 1.034c-.74.74-1.846 1.065-2.877.702a18.634 18.634 0 0 1-7.01-4.42 18.634 18.634 0 0 1-4.42-7.009c-.362-1.03-.037-2.137.703-2.877L1.885.511z""/></svg>"}
		};
        /// <summary>
        /// Pairs a category word with a ReportIcons key, with an _Default entry pointing at Layers.
        /// </summary>
        public static List<(string,string)> IconDefaults = new List<(string, string)>{
            ("Address", "House"),
            ("Email", "Envelope"),
            ("Phone", "Phone"),
            ("_Default", "Layers")
        };
        /// <summary>
        /// Built from ReportIcons during static initialization, so it must stay below ReportIcons;
        /// its keys mirror ChartMap, and a name missing here leaves Icon null.
        /// </summary>
        public static Dictionary<string, string> IconMap = new Dictionary<string, string>
        {
            // Personator Map
            { "Validation Summary", ReportIcons["Layers"] },


            // Global Phone Map
            { "Phone Validity Levels", ReportIcons["Phone"] },
            { "Global Phone Validity Levels", ReportIcons["Phone"] },


            // Email Map
            { "Email Validity Levels", ReportIcons["Envelope"] },
            { "Email DCS", ReportIcons["Envelope"] },
            { "Email Uplifts", ReportIcons["Envelope"] },


            // Cross Map
            { "Contact Cross Matching Results", ReportIcons["Layers"] },


            // Address Map
            { "Address Uplifts", ReportIcons["House"] },
            { "Verified Address Levels", ReportIcons["House"] },
            { "Valid Address Levels", ReportIcons["House"] }, // Refactored Factual US
            { "Address Types", ReportIcons["House"] },
            { "Geocoding Levels", ReportIcons["Layers"] },
            { "Contact Data Append Rates", ReportIcons["Layers"] },
            { "PropertyLookup Match Levels", ReportIcons["House"] }
        };
        #endregion

        // *** DEFAULT OBJECT DEFINITIONS ***
        #region Bucket
        public class Bucket
        {
            /// <summary>
            /// Creates a zero count for every legend entry, so DataCounts holds exactly the legend
            /// codes; a repeated legend entry makes Add throw.
            /// </summary>
            public Bucket(List<string> l)
            {
                Legend = l;
                DataCounts = new Dictionary<string, int>();
                foreach (var c in Legend)
                {
                    DataCounts.Add(c, 0);
                }
            }

            public List<string> Legend { get; }
            public Dictionary<string, int> DataCounts { get; set; }
            /// <summary>
            /// Not set by the constructor; it stays 0 unless a caller assigns it.
            /// </summary>
            public int Count;
        }
        #endregion
    }

    // Global Phone Chart
    public class PhoneChart : SmartChart
	{
		public PhoneChart(Job j, string name) : base(j, name) { }

		/// <summary>
		/// Sorts group keys into phone buckets by substring, and a key containing both PS01 and
		/// PS02 is counted in both buckets.
		/// </summary>
		public override void Calculate()
		{
			int
				bucket06 = 0,
				bucket13 = 0,
				bucket20 = 0,
				bucket22 = 0,
				// Global Phone Report Buckets
				global_PS02_PS00 = 0,
				global_PS02_P = 0,
				global_PE11 = 0,
				global_PE_P = 0,
				// Personator Phone Report Buckets
				per_phone_deltas = 0,
				per_no_phone = 0,
				per_missing_phone = 0;


			// Phone-T is the delta count of records with a phone; if absent it stays 0, so every
			// record counts as having no phone.
			Deltas.TryGetValue("Phone-T", out per_phone_deltas);
			per_no_phone = Total - per_phone_deltas;

			foreach (var item in GroupResults)
			{
				bool isGlobal = true;
				// PS0, PS1 and PS2 are prefixes, so they also match longer codes such as PS20 and
				// PS22; any match takes the key out of the Phone-P check below.
				if (item.Key.Contains("PS0") || item.Key.Contains("PS1") || item.Key.Contains("PS2"))
				{
					isGlobal = false;
					// Every PS-coded key lands in exactly one of these two totals, depending on
					// whether it also carries DA30.
					if (item.Key.Contains("DA30"))
					{
						global_PS02_PS00 += item.Value;
					}
					else
					{
						global_PS02_P += item.Value;
					}

					// PS01 keys are split three ways, e.g. a key containing PS01 and PS20 with
					// count 5 adds 5 to bucket20 and, lacking DA30, 5 to global_PS02_P.
					if (item.Key.Contains("PS01"))
					{
						if (item.Key.Contains("PS20"))
						{
							bucket20 += item.Value;
						}
						else if (item.Key.Contains("PS22"))
						{
							bucket22 += item.Value;
						}
						else
						{
							bucket06 += item.Value;
						}
					}

					// Checked independently of the PS01 branch, so one key can feed both.
					if (item.Key.Contains("PS02"))
					{
						bucket13 += item.Value;
					}
				}

				// Global report
				if (item.Key.Contains("PE"))
				{
					// A PE key is never counted as Phone-P, even when the PS branch above did not
					// match it.
					isGlobal = false;
					if (item.Key.Contains("PE11"))
					{
						global_PE11 += item.Value;
					}
					else
					{
						global_PE_P += item.Value;
					}
				}
				else if (isGlobal && item.Key.Contains("Phone-P"))
				{
					// Reached only for keys with no PS0/PS1/PS2 and no PE code.
					per_missing_phone += item.Value;
				}
			}

			// get deltas
			int per_phone_appended_deltas;
			Deltas.TryGetValue("Phone-A", out per_phone_appended_deltas);

			// Source PS01 gets only PS01 keys without PS20 or PS22; those two go to Phone-L and
			// Phone-H.
			Source.Add("PS01", bucket06);
			Source.Add("Phone-H", bucket22);
			Source.Add("PS02", bucket13);
			Source.Add("Phone-L", bucket20);
			Source.Add("Phone-I", global_PE_P);
			Source.Add("PE11", global_PE11);
			// Records without a phone, taken as Total minus the Phone-T delta.
			Source.Add("Phone-M", per_no_phone);

			Source.Add("Phone-PV", global_PS02_P);
			Source.Add("Phone-AV", global_PS02_PS00);
			Source.Add("Phone-A", per_phone_appended_deltas);
			NotesOnly.Add("Phone-PV");
			NotesOnly.Add("Phone-AV");
			NotesOnly.Add("Phone-A");
			// Phone-D appears only when some key was counted, so a job without such keys produces
			// no zero slice for it.
			if (per_missing_phone != 0)
			{
				Source.Add("Phone-D", per_missing_phone);
			}
		}

	}
    // Email Chart
	public class EmailChart : SmartChart
	{
		public EmailChart(Job j, string name) : base(j, name) { }

		/// <summary>
		/// Classifies each group key once into S (ES03–ES07) or V (ES01 without ES08/ES09); the S
		/// test runs first, so a key with both ES01 and ES05 counts as S.
		/// </summary>
		public override void Calculate()
		{
			int
				bucket09 = 0,
				bucket01 = 0,
				bucket15 = 0,
				//Global Email Report Buckets
				global_ES00_S = 0,
				global_ES01_V = 0,
				global_email_invalid = 0;

			foreach (KeyValuePair<string, int> item in GroupResults)
			{

				bool isGlobal = true;
				// Any Email-A key here also feeds the appended S total, which is later split off
				// as Email-AS.
				if (item.Key.Contains("ES03") || item.Key.Contains("ES04") || item.Key.Contains("ES05") || item.Key.Contains("ES06") || item.Key.Contains("ES07"))
				{
					isGlobal = false;
					if (item.Key.Contains("Email-A"))
					{
						global_ES00_S += item.Value;
					}
					bucket09 += item.Value;
				}
				else if (item.Key.Contains("ES01") && !(item.Key.Contains("ES08") || item.Key.Contains("ES09")))
				{
					// Email-A keys also feed the appended V total, split off later as Email-AV.
					isGlobal = false;
					if (item.Key.Contains("Email-A"))
					{
						global_ES01_V += item.Value;
					}
					bucket01 += item.Value;
				}

				// Global report
				if (item.Key.Contains("EE"))
				{
					// EE keys count as invalid and are never counted as Email-P.
					isGlobal = false;
					global_email_invalid += item.Value;
				}
				else if (isGlobal && item.Key.Contains("Email-P"))
				{
					bucket15 += item.Value;
				}
			}

			// These three are added for every service; the block below adds Personator-only codes.
			Source.Add("Email-V", bucket01);
			Source.Add("Email-S", bucket09);
			Source.Add("Email-I", global_email_invalid);

			// personator only
			if (Service == "Personator")
			{ // Personator
				// get deltas

				int per_email_deltas;
				// Missing delta keys leave 0, so Email-M becomes Total and Email-A becomes 0.
				Deltas.TryGetValue("Email-T", out per_email_deltas);
				int per_email_appended_deltas;
				Deltas.TryGetValue("Email-A", out per_email_appended_deltas);

				Source.Add("Email-M", Total - per_email_deltas);

				// Splits V and S into non-appended and appended parts, e.g. bucket01 80 with 30
				// appended gives Email-PV 50 and Email-AV 30.
				Source.Add("Email-PV", bucket01 - global_ES01_V);
				Source.Add("Email-PS", bucket09 - global_ES00_S);

				Source.Add("Email-AV", global_ES01_V);
				Source.Add("Email-AS", global_ES00_S);
				Source.Add("Email-A", per_email_appended_deltas);
				NotesOnly.Add("Email-PV");
				NotesOnly.Add("Email-PS");
				NotesOnly.Add("Email-AV");
				NotesOnly.Add("Email-AS");
				NotesOnly.Add("Email-A");
			}

			// Email-D appears only when a key without any V, S or EE code carried Email-P.
			if (bucket15 != 0)
			{
				Source.Add("Email-D", bucket15);
			}
		}
	}
    // Email DCS Graph
    public class EmailDCSChart : SmartChart
    {
        public EmailDCSChart(Job j, string name) : base(j, name) { }

        /// <summary>
        /// Sorts email DCS scores into three bands, taking already-present result counts over the
        /// raw scores when Email-H exists.
        /// </summary>
        public override void Calculate()
        {
            int bkt0_30 = 0, bkt31_60 = 0, bkt61_100 = 0;
            // Data may have been pre-configured before hand, if this is an intentional collision:
            // Pre-existing values take precedence over the recalculated
            if (Results.ContainsKey("Email-H")) {
                // Only Email-H is tested, so Email-GS or Email-L absent from Results come through
                // as 0.
                Results.TryGetValue("Email-H", out bkt61_100);
                Results.TryGetValue("Email-GS", out bkt31_60);
                Results.TryGetValue("Email-L", out bkt0_30);
                Source.Add("Email-H", bkt61_100);
                Source.Add("Email-GS", bkt31_60);
                Source.Add("Email-L", bkt0_30);
                return;
            }
            // int.Parse throws on any non-integer score, and a job without a DCS key throws
            // KeyNotFoundException.
            foreach (string dcs in ExtraData["DCS"])
            {
                int score = int.Parse(dcs);
                // Scores outside 0 to 100 fall in no band and are dropped, e.g. 15, 45, 90 and 120
                // give L 1, GS 1, H 1.
                if (0 <= score && score <= 30)
                {
                    bkt0_30++;
                }
                else if (31 <= score && score <= 60)
                {
                    bkt31_60++;
                }
                else if (61 <= score && score <= 100)
                {
                    bkt61_100++;
                }
            }
            Source.Add("Email-H", bkt61_100);
            Source.Add("Email-GS", bkt31_60);
            Source.Add("Email-L", bkt0_30);
        }
    }
    // Email Uplifts Graph
    public class EmailUpliftsChart : SmartChart
    {
        public EmailUpliftsChart(Job j, string name) : base(j, name) { }

        /// <summary>
        /// Adds the four ES10–ES13 counts only when together they make at least 10 percent of
        /// Total; otherwise Source stays empty.
        /// </summary>
        public override void Calculate()
        {
            double UPLIFT_RES_THRESHOLD = .1;
            double uplift_share = 0; // store total share of uplift results to compare against the threshold
            Dictionary<string, int> miscluster = new Dictionary<string, int>{
                {"ES10", 0},
                {"ES11", 0},
                {"ES12", 0},
                {"ES13", 0} };
            // Each matching code adds its fraction of Total, e.g. with Total 1000, ES10 60 and
            // ES12 50 the share is 0.11.
            foreach (KeyValuePair<string, int> kvp in Results)
            {
                if (miscluster.ContainsKey(kvp.Key))
                {
                    miscluster[kvp.Key] = kvp.Value;
                    uplift_share = uplift_share + (double)kvp.Value / Total;
                }
            }
            // only add if the threshold is met
            if (uplift_share >= UPLIFT_RES_THRESHOLD)
            {
                // When the threshold is met all four codes are added, including ones still at 0.
                foreach (var code in miscluster)
                {
                    Source.Add(code.Key, code.Value);
                }
            }
        }
    }
    // Cross Matching chart
    public class CrossChart : SmartChart
    {
        public CrossChart(Job j, string name) : base(j, name) { }

        /// <summary>
        /// Buckets each group key by how many times the literal text VR occurs in it: none, one,
        /// two, or three and more.
        /// </summary>
        public override void Calculate()
        {
            int bucket_cross_match_0 = 0,
                bucket_cross_match_1 = 0,
                bucket_cross_match_2 = 0,
                bucket_cross_match_3 = 0,
                bucket_cross_match_total = 0; // Total cross match codes

            foreach (var f in GroupResults)
            {
                // Regex.Matches counts non-overlapping occurrences, so a key holding VR twice adds
                // its count to CrossMatch-2.
                switch (Regex.Matches(f.Key, "VR").Count)
                {
                    case 0:
                        bucket_cross_match_0 += f.Value;
                        break;
                    case 1:
                        bucket_cross_match_1 += f.Value;
                        break;
                    case 2:
                        bucket_cross_match_2 += f.Value;
                        break;
                    default:
                        bucket_cross_match_3 += f.Value;
                        break;
                }
            }

            // CrossTotal sums only keys with at least one VR and is flagged notes-only, so it is
            // kept apart from the four slices.
            bucket_cross_match_total = bucket_cross_match_1 + bucket_cross_match_2 + bucket_cross_match_3;
            Source.Add("CrossMatch-0", bucket_cross_match_0);
            Source.Add("CrossMatch-1", bucket_cross_match_1);
            Source.Add("CrossMatch-2", bucket_cross_match_2);
            Source.Add("CrossMatch-3", bucket_cross_match_3);
            Source.Add("CrossTotal", bucket_cross_match_total);
            NotesOnly.Add("CrossTotal");
        }
    }
    // Validation Summary
    public class SummaryChart : SmartChart {

        /// <summary>
        /// Builds a stacked chart with Good, Bad and Missing series; the custom labels give each
        /// category's three codes the same display name so they line up as one column.
        /// </summary>
        public SummaryChart(Job j, string name) : base(j, name)
        {
            ChartType = ReportGenerator.STACKED;
            // Override base implementation theses are different for this graph
            CustomSeriesLabels = new List<string> { "Good", "Bad", "Missing" };

            // Assign Custom labels for special labeling
            CustomDataLabels.Add("Address-V", "Addresses");
            CustomDataLabels.Add("NS01", "Names");
            CustomDataLabels.Add("PS01", "Phones");
            CustomDataLabels.Add("Email-VS", "Emails");

            // The invalid codes reuse the category names from the good codes above, one per
            // series.
            CustomDataLabels.Add("AS-I", "Addresses");
            CustomDataLabels.Add("NameFull-I", "Names");
            CustomDataLabels.Add("Phone-I", "Phones");
            CustomDataLabels.Add("Email-I", "Emails");

            CustomDataLabels.Add("AddressLine1-M", "Addresses");
            CustomDataLabels.Add("NameFull-M", "Names");
            CustomDataLabels.Add("Phone-M", "Phones");
            CustomDataLabels.Add("Email-M", "Emails");

            // Codes that should only display 
            GraphicOnlyCodes = new HashSet<string>();
        }

        /// <summary>
        /// Derives good, invalid and missing counts for addresses, phones, emails and names;
        /// invalid is what remains after good and missing are taken from a total.
        /// </summary>
        public override void Calculate()
        {
            int
               validation_sum_address_v = 0,
               validation_sum_ns01 = 0,
               validation_sum_ps01 = 0,
               validation_sum_vs = 0,
               addr_invalid = 0,
               addr_val_deltas,

               validation_sum_em_invalid = 0,
               validation_sum_ns_invalid = 0,
               name_val_deltas,

               validation_sum_ps00 = 0,
               phone_val_deltas,

               per_em_val_deltas, 
               per_no_email;

            // The name codes are added to Source only when this NameFull-P delta is non-zero.
            Deltas.TryGetValue("NameFull-P", out int per_ns_val_deltas);
            bool per_ns_val_deltas_confirmation = per_ns_val_deltas != 0;

            // names = fullAndPartial
            // only add if there's a full parse
            List<string> names = new List<string> { "NameFull-P", "NameFirst-P", "NameLast-P" };

            // NS01 and PS01 are read straight from Results rather than summed from group keys.
            Results.TryGetValue("NS01", out validation_sum_ns01);
            Results.TryGetValue("PS01", out validation_sum_ps01);
            foreach (KeyValuePair<string, int> kvp in GroupResults)
            {

                // Every group key lacking AS01–AS03 goes to addr_invalid, including keys of
                // records with no address; those are taken back out below.
                if (kvp.Key.Contains("AS01") || kvp.Key.Contains("AS02") || kvp.Key.Contains("AS03"))
                {
                    validation_sum_address_v += kvp.Value;
                }
                else
                {
                    addr_invalid += kvp.Value;
                }

                // Same split for email: every key without ES01 first counts as invalid.
                if (kvp.Key.Contains("ES01"))
                {
                    validation_sum_vs += kvp.Value;
                }
                else
                {
                    validation_sum_em_invalid += kvp.Value;
                }

            }
            // count names at once,which may overcount if multiple fields have NSO1 raised,
            // but if NS01 is present other fields will become irrelevant, and NS01's total 
            // count will mostly be preserved and accurate
            // actually no it won't, but combining their totals is basically overcounting by a factoring
            // of 3, and we want a lower bound of missed names. Sort of. Maybe not? 
            int name_count = 0;
            foreach (KeyValuePair<string, int> kvp in GroupResults)
            {
                foreach (string n in names)
                {
                    if (kvp.Key.Contains(n))
                    {
                        name_count += kvp.Value;
                        break; // exit the smaller loop, no need to keep checking for the same key
                    }
                }
            }

            // Absent delta keys leave 0, which makes every record count as missing that field.
            Deltas.TryGetValue("AddressLine1-T", out addr_val_deltas);
            Deltas.TryGetValue("Phone-T", out phone_val_deltas);
            Deltas.TryGetValue("Email-T", out per_em_val_deltas);
            Deltas.TryGetValue("NameFull-T", out name_val_deltas);

            int per_addr_no_address = Total - addr_val_deltas;
            int per_phone_no_phone = Total - phone_val_deltas;
            per_no_email = Total - per_em_val_deltas;
            int per_ns_no_name = Total - name_val_deltas;

            // Removes missing addresses from invalid, e.g. Total 100, AS keys 70, other keys 30,
            // AddressLine1-T 90 gives missing 10 and invalid 20, and 70, 20 and 10 add back to 100
            // when group counts sum to Total.
            addr_invalid = addr_invalid - per_addr_no_address;
            // Phones are not counted from group keys, so invalid is Total minus PS01 minus missing
            // phones.
            validation_sum_ps00 = Total - validation_sum_ps01 - per_phone_no_phone; // Personator Phone Valid
            validation_sum_em_invalid = validation_sum_em_invalid - per_no_email;
            // Names follow the phone rule: Total minus NS01 minus missing names.
            validation_sum_ns_invalid = Total - validation_sum_ns01 - per_ns_no_name;

            // Good-series codes go first; the invalid and missing codes after them are flagged
            // graphic-only.
            Source.Add("Address-V", validation_sum_address_v);
            Source.Add("PS01", validation_sum_ps01);
            Source.Add("Email-VS", validation_sum_vs);

            // Other non-custom data
            if (per_ns_val_deltas_confirmation) {
                // Without this block no name column appears at all.
                Source.Add("NS01", validation_sum_ns01);
                Source.Add("NameFull-M", per_ns_no_name);
                GraphicOnlyCodes.Add("NameFull-M"); // Silences non-relevant data
                Source.Add("NameFull-I", validation_sum_ns_invalid);
                GraphicOnlyCodes.Add("NameFull-I"); // Silences non-relevant data;
            }
            // Address, phone and email invalid and missing codes are always added, even when their
            // count is 0 or below.
            Source.Add("AS-I", addr_invalid);
            GraphicOnlyCodes.Add("AS-I"); // Silences non-relevant data
            Source.Add("Phone-I", validation_sum_ps00);
            GraphicOnlyCodes.Add("Phone-I"); // Silences non-relevant data
            Source.Add("Email-I", validation_sum_em_invalid);
            GraphicOnlyCodes.Add("Email-I"); // Silences non-relevant data

            Source.Add("AddressLine1-M", per_addr_no_address);
            GraphicOnlyCodes.Add("AddressLine1-M"); // Silences non-relevant data
            Source.Add("Phone-M", per_phone_no_phone);
            GraphicOnlyCodes.Add("Phone-M"); // Silences non-relevant data
            Source.Add("Email-M", per_no_email);
            GraphicOnlyCodes.Add("Email-M"); // Silences non-relevant data
        }
    }
    // Valid Address Levels
    public class AddressChart : SmartChart
    {
        public AddressChart(Job j, string name) : base(j, name) { }

        /// <summary>
        /// Reports the AS01–AS03 counts from Results plus an invalid count from group keys and a
        /// missing count from deltas.
        /// </summary>
        public override void Calculate()
        {
            int bucket_as01, bucket_as02, bucket_as03, addr_invalid = 0, addr_deltas;
            Results.TryGetValue("AS01", out bucket_as01);
            Results.TryGetValue("AS02", out bucket_as02);
            Results.TryGetValue("AS03", out bucket_as03);
            // Any key containing AE adds its whole count to invalid, even if it also holds an AS
            // code.
            foreach (KeyValuePair<string, int> item in GroupResults)
            {
                if (item.Key.Contains("AE"))
                {
                    addr_invalid += item.Value;
                }
            }
            // Records with no address line in or out are missing. A missing key leaves 0, so then
            // every record counts as missing.
            Deltas.TryGetValue("AddressLine1-T", out addr_deltas);

            Source.Add("AS01", bucket_as01);
            Source.Add("AS02", bucket_as02);
            Source.Add("AS03", bucket_as03);
            Source.Add("Address-I", addr_invalid);
            Source.Add("AddressLine1-M", Total - addr_deltas);
        }
    }
    // Verified Address Levels (global)
    public class GlobalAddressChart : SmartChart
    {
        public GlobalAddressChart(Job j, string name) : base(j, name) { }

        /// <summary>
        /// Sorts each group key into one of three address levels by the first matching substring.
        /// </summary>
        public override void Calculate()
        {
            int bucket_av2 = 0, bucket_av1 = 0, addr_invalid = 0;
            foreach (KeyValuePair<string, int> item in GroupResults)
            {
                // AV2x is checked before AV1x and AE, so each key counts in one bucket only.
                if (item.Key.Contains("AV2"))
                {
                    bucket_av2 += item.Value;
                }
                else if (item.Key.Contains("AV1"))
                {
                    bucket_av1 += item.Value;
                }
                else if (item.Key.Contains("AE"))
                {
                    addr_invalid += item.Value;
                }
            }
            // AV2 keys are reported as Address-V and AV1 keys as Address-P.
            Source.Add("Address-V", bucket_av2);
            Source.Add("Address-P", bucket_av1);
            Source.Add("Address-I", addr_invalid);
        }
    }
    // Geocoding Levels
    public class GeocodingChart : SmartChart
    {
        public GeocodingChart(Job j, string name) : base(j, name) { }

        public override void Calculate()
        {
            int geo_invalid = 0;
            // Each GS code gets its own slice, in code order. All GE codes share one.
            foreach (KeyValuePair<string, int> item in Results)
            {
                if (item.Key.StartsWith("GS"))
                {
                    Source.Add(item.Key, item.Value);
                }
                else if (item.Key.StartsWith("GE"))
                {
                    geo_invalid += item.Value;
                }
            }
            // Geocode-I is always added last, even at 0, after the GS slices.
            Source.Add("Geocode-I", geo_invalid);
        }
    }
    // Address Uplifts
    public class AddressUpliftsChart : SmartChart
    {
        /// <summary>
        /// Shown as a bar chart rather than the base default pie.
        /// </summary>
        public AddressUpliftsChart(Job j, string name) : base(j, name)
        {
            ChartType = ReportGenerator.BAR;
        }

        /// <summary>
        /// Reports five fixed AC codes in this order; codes absent from Results are added as 0.
        /// </summary>
        public override void Calculate()
        {
            foreach (string code in new List<string> { "AC01", "AC02", "AC03", "AC10", "AC11" })
            {
                int count;
                Results.TryGetValue(code, out count);
                Source.Add(code, count);
            }
        }
    }
    // Contact Data Append Rates
    public class ContactAppendChart : SmartChart
    {
        public ContactAppendChart(Job j, string name) : base(j, name)
        {
            ChartType = ReportGenerator.BAR;
        }

        /// <summary>
        /// Reads the four append deltas in fixed order, adding 0 for any missing key.
        /// </summary>
        public override void Calculate()
        {
            foreach (string key in new List<string> { "NameFull-A", "AddressLine1-A", "Phone-A", "Email-A" })
            {
                int count;
                Deltas.TryGetValue(key, out count);
                Source.Add(key, count);
            }
        }
    }
    // PropertyLookup Match Levels
    public class PropertyMatchChart : SmartChart
    {
        public PropertyMatchChart(Job j, string name) : base(j, name) { }

        public override void Calculate()
        {
            int bucket_ys01, bucket_ys02;
            Results.TryGetValue("YS01", out bucket_ys01);
            Results.TryGetValue("YS02", out bucket_ys02);
            Source.Add("YS01", bucket_ys01);
            Source.Add("YS02", bucket_ys02);
            // Unmatched records are Total minus both match codes, e.g. Total 500, YS01 300 and
            // YS02 50 give Property-M 150.
            Source.Add("Property-M", Total - (bucket_ys01 + bucket_ys02));
        }
    }
    // Address Types
    public class AddressTypeChart : SmartChart
    {
        public AddressTypeChart(Job j, string name) : base(j, name) { }

        public override void Calculate()
        {
            // A missing "AddressType" key throws KeyNotFoundException. Codes other than S and P
            // are skipped.
            Bucket bucket = new Bucket(new List<string> { "Address-S", "Address-P" });
            foreach (string code in ExtraData["AddressType"])
            {
                // Whitespace is trimmed first, so " S " counts toward Address-S.
                string key = "Address-" + code.Trim();
                if (bucket.DataCounts.ContainsKey(key))
                {
                    bucket.DataCounts[key]++;
                }
            }
            // Source follows the legend order, S then P, with 0 for a type that never appeared.
            foreach (string key in bucket.Legend)
            {
                Source.Add(key, bucket.DataCounts[key]);
            }
        }
    }
}
