/*
 * Builds one self-contained HTML report for a job. GenerateReport keeps the filters that are on
 * and list the job's service, and creates each chart by reflection from SmartChart.ChartMap. It
 * calculates each chart and drops any with nothing to draw, then writes a header table, a contents
 * list and one section per kept chart. ChartBlock and Table build each section from the same
 * Drawable, Label and Id helpers, so contents anchors, section ids and row links all match.
 */
using ListwarePlus.DataAggregation;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace ListwarePlus.Reporting
{
    /// <summary>
    /// Writes the HTML report of a job: a header, a table of contents, then for each chart of the
    /// job's service its canvas, its script and a table of counts.
    /// </summary>
    public class ReportGenerator
    {
        // The chart types ChartJSCanvas understands.
        public const string PIE = "pie", BAR = "bar", STACKED = "stacked-bar";

        /// <summary>
        /// Picked by position modulo the length, so the eleventh slice or series (i = 10) reuses
        /// the first color.
        /// </summary>
        private static readonly string[] Colors = { "#1f77b4", "#ff7f0e", "#2ca02c", "#d62728", "#9467bd", "#8c564b", "#e377c2", "#7f7f7f", "#bcbd22", "#17becf" };
        // ChartJSCanvas reads indentation levels 0 to 9.
        private static readonly List<string> Indents = Enumerable.Range(0, 10).Select(i => "\n" + new string(' ', 4 * i)).ToList();

        /// <summary>
        /// Chart name (a key of SmartChart.ChartMap) → (section, services that draw it, on). The
        /// order is the order of the charts in the report.
        /// </summary>
        public static Dictionary<string, Tuple<string, List<string>, bool>> GetFilters()
        {
            // A new dictionary is built on every call, so a caller changing one entry does not
            // affect later calls.
            return new Dictionary<string, Tuple<string, List<string>, bool>>
            {
                { "Validation Summary", Filter("Summary", "Personator") },
                { "Valid Address Levels", Filter("Address", "Personator") },
                { "Address Types", Filter("Address", "Personator") },
                { "Address Uplifts", Filter("Address", "Personator", "GlobalAddress") },
                { "Verified Address Levels", Filter("Address", "GlobalAddress") },
                { "Geocoding Levels", Filter("Address", "Personator", "GlobalAddress") },
                { "Phone Validity Levels", Filter("Phone", "Personator") },
                { "Global Phone Validity Levels", Filter("Phone", "GlobalPhone") },
                { "Email Validity Levels", Filter("Email", "Personator", "GlobalEmail") },
                { "Email DCS", Filter("Email", "Personator", "GlobalEmail") },
                { "Email Uplifts", Filter("Email", "Personator", "GlobalEmail") },
                { "Contact Cross Matching Results", Filter("Contact", "Personator") },
                { "Contact Data Append Rates", Filter("Contact", "Personator") },
                { "PropertyLookup Match Levels", Filter("Property", "PropertyLookupDeeds") }
            };
        }

        /// <summary>
        /// Every filter starts on; the params array is copied into a new list.
        /// </summary>
        private static Tuple<string, List<string>, bool> Filter(string section, params string[] services)
        {
            return Tuple.Create(section, services.ToList(), true);
        }

        /// <summary>
        /// Writes "&lt;input name&gt;_Report.html" into folder and returns its path. Charts with
        /// nothing to draw are left out.
        /// </summary>
        public static string GenerateReport(Job job, string folder)
        {
            HeaderData header = new HeaderData
            {
                Client = job.ClientName,
                ClientIdent = job.ClientIdent,
                IDENT = job.IdentNum,
                InputFileName = job.FileName,
                Processor = job.ProcessorName,
                JobDescription = job.ServiceName + ", " + job.TotalRecords + " records"
            };
            // The charts are calculated first, so the contents list only the charts drawn.
            List<(SmartChart chart, string section)> charts = new List<(SmartChart, string)>();
            // Item3 is the on flag and Item2 the service list; List.Contains compares exactly, so
            // a GlobalPhone job keeps only Global Phone Validity Levels.
            foreach (var filter in GetFilters().Where(f => f.Value.Item3 && f.Value.Item2.Contains(job.ServiceName)))
            {
                // ChartMap must map the name to a type with a (job, name) constructor; a missing
                // key throws KeyNotFoundException and a missing constructor makes Activator throw.
                SmartChart chart = (SmartChart)Activator.CreateInstance(SmartChart.ChartMap[filter.Key], new object[] { job, filter.Key });
                // Calculate has to run before Drawable, which reads the Source it fills.
                chart.Calculate();
                // A chart whose Source is empty or holds only notes-only keys gets no section and
                // no contents entry.
                if (Drawable(chart).Count > 0)
                {
                    charts.Add((chart, filter.Value.Item1));
                }
            }
            // Table links a row to another chart only if that chart's name is in this set.
            HashSet<string> drawn = new HashSet<string>(charts.Select(c => c.chart.Name));

            StringBuilder html = new StringBuilder("<!DOCTYPE html>\n<html>\n<head>\n<meta charset=\"utf-8\">\n");
            html.Append("<title>" + Enc(header.InputFileName) + " Report</title>\n");
            html.Append("<script src=\"https://cdn.jsdelivr.net/npm/chart.js\"></script>\n");
            html.Append("<style>\nbody { font-family: sans-serif; margin: 2em; }\n.chart { max-width: 640px; }\n");
            html.Append(".icon { display: inline-block; background: #1f4e79; border-radius: 6px; padding: 4px; vertical-align: middle; }\n");
            html.Append("table { border-collapse: collapse; margin: 1em 0; }\nth, td { border: 1px solid #ccc; padding: 4px 8px; text-align: left; }\n</style>\n</head>\n<body>\n");
            html.Append("<h1>Data Quality Report</h1>\n<table class=\"header\">\n");
            // Header rows with a null or empty value, such as Contacts when HeaderData leaves it
            // unset, are left out.
            foreach (var (label, value) in new[] { ("Client", header.Client), ("Client Ident", header.ClientIdent), ("IDENT", header.IDENT),
                ("Job Description", header.JobDescription), ("Contacts", header.Contacts), ("Input File", header.InputFileName), ("Processor", header.Processor) })
            {
                if (!string.IsNullOrEmpty(value))
                {
                    html.Append("<tr><th>" + label + "</th><td>" + Enc(value) + "</td></tr>\n");
                }
            }
            html.Append("</table>\n<h2>Contents</h2>\n<ul>\n");
            foreach (var c in charts)
            {
                // The anchor is the name with spaces removed and must equal the section id written
                // by ChartBlock.
                html.Append("<li><a href=\"#section-" + Id(c.chart.Name) + "\">" + Enc(c.chart.Name) + "</a></li>\n");
            }
            html.Append("</ul>\n");
            foreach (var c in charts)
            {
                html.Append(ChartBlock(c.chart, c.section, drawn));
            }
            html.Append("</body>\n</html>\n");

            // For an input "list.csv" this is "list_Report.html" in folder; WriteAllText replaces
            // an existing file of that name.
            string path = Path.Combine(folder, Path.GetFileNameWithoutExtension(job.FileName) + "_Report.html");
            File.WriteAllText(path, html.ToString(), Encoding.UTF8);
            return path;
        }

        // The section of one chart: heading with icon, canvas, script and table.
        private static string ChartBlock(SmartChart chart, string section, HashSet<string> drawn)
        {
            // ToDictionary throws if IconDefaults repeats a section name; "_Default" must exist
            // for sections without their own entry.
            Dictionary<string, string> defaults = SmartChart.IconDefaults.ToDictionary(d => d.Item1, d => d.Item2);
            // The chart's own Icon wins; either way the icon markup is inserted without encoding.
            string icon = chart.Icon ?? SmartChart.ReportIcons[defaults.TryGetValue(section, out string iconName) ? iconName : defaults["_Default"]];
            Dictionary<string, int> drawable = Drawable(chart);
            List<string> labels;
            List<DataSet> dataSets = new List<DataSet>();
            if (chart.ChartType == STACKED)
            {
                // One column per category; series i takes the i-th key of each category.
                labels = chart.CustomDataLabels.Values.Distinct().ToList();
                // labels are the distinct category values in first-seen order, and there is one
                // dataset per series label.
                for (int i = 0; i < chart.CustomSeriesLabels.Count; i++)
                {
                    string color = Quote(Colors[i % Colors.Length]);
                    List<(int, string, string)> points = labels.Select(category =>
                    {
                        // With CustomDataLabels {A:"X", B:"Y", C:"X"}, labels are [X, Y]; series 0
                        // takes A for X and B for Y, series 1 takes C for X and no key for Y.
                        string key = chart.CustomDataLabels.Where(d => d.Value == category).Select(d => d.Key).ElementAtOrDefault(i);
                        // A missing key, or one dropped as notes-only, draws as 0; the same quoted
                        // color fills both color slots of the point.
                        return (key != null && drawable.TryGetValue(key, out int count) ? count : 0, color, color);
                    }).ToList();
                    dataSets.Add(new DataSet(chart.CustomSeriesLabels[i], 1, points));
                }
            }
            else
            {
                // Non-stacked charts have one label and one color per drawable key, in Source
                // order.
                labels = drawable.Keys.Select(k => Label(chart, k)).ToList();
                dataSets.Add(new DataSet(chart.Name, 1, drawable.Values.Select((count, i) => (count, Quote(Colors[i % Colors.Length]), Quote(Colors[i % Colors.Length]))).ToList()));
            }
            ChartJSCanvas canvas = new ChartJSCanvas(Id(chart.Name), chart.ChartType, labels, dataSets, Indents, chart.Total);
            // getCanvasElement writes "<canvas .../>", which HTML does not close, hence the end tag.
            return "<div class=\"section\" id=\"section-" + Id(chart.Name) + "\">\n<h2><span class=\"icon\">" + icon + "</span> " + Enc(chart.Name) + "</h2>\n"
                + "<div class=\"chart\">" + canvas.getCanvasElement() + "</canvas></div>" + canvas.getScriptElement() + "\n"
                + Table(chart, drawn) + "</div>\n";
        }

        // Label / Count / Percent of every Source key except the graphic-only ones.
        private static string Table(SmartChart chart, HashSet<string> drawn)
        {
            mdRCTable rc = new mdRCTable(chart.Name, new DataTable(chart.Name), chart.ChartType);
            rc.rcTable.Columns.Add("Label");
            rc.rcTable.Columns.Add("Count", typeof(int));
            rc.rcTable.Columns.Add("Percent");
            // Graphic-only keys are left out of the table, but notes-only keys stay, unlike in the
            // chart.
            List<string> keys = chart.Source.Keys.Where(k => !chart.GraphicOnlyCodes.Contains(k)).ToList();
            foreach (string k in keys)
            {
                // The division is floating-point: 25 of a Total of 200 gives "12.50%". A Total of
                // 0 raises no exception but yields infinity or NaN text. Invariant culture keeps
                // the decimal point a dot.
                rc.rcTable.Rows.Add(Label(chart, k), chart.Source[k], (100.0 * chart.Source[k] / chart.Total).ToString("0.00", CultureInfo.InvariantCulture) + "%");
            }
            StringBuilder html = new StringBuilder("<table class=\"counts\">\n<tr><th>Label</th><th>Count</th><th>Percent</th></tr>\n");
            for (int i = 0; i < keys.Count; i++)
            {
                // Rows were added in the same order as keys, so index i of each refers to the same
                // entry.
                DataRow row = rc.rcTable.Rows[i];
                string label = Enc((string)row["Label"]);
                // A key in toc_map names a contents entry; when that chart is in the report, the
                // row links to it.
                if (rc.toc_map.TryGetValue(keys[i], out string entry) && entry != chart.Name && drawn.Contains(entry))
                {
                    // A row that names its own chart, or a chart left out of the report, stays
                    // plain text.
                    label = "<a href=\"#section-" + Id(entry) + "\">" + label + "</a>";
                }
                // Count is an int and Percent is formatted above, so only the label needs
                // encoding.
                html.Append("<tr><td>" + label + "</td><td>" + row["Count"] + "</td><td>" + row["Percent"] + "</td></tr>\n");
            }
            return html.Append("</table>\n").ToString();
        }

        // Source less the notes-only keys, in Source order.
        private static Dictionary<string, int> Drawable(SmartChart chart)
        {
            // A new dictionary on every call, so GenerateReport and ChartBlock each compute it
            // from the calculated Source.
            return chart.Source.Where(kv => !chart.NotesOnly.Contains(kv.Key)).ToDictionary(kv => kv.Key, kv => kv.Value);
        }

        private static string Label(SmartChart chart, string key)
        {
            // Without a custom label, the raw key is shown.
            return chart.CustomDataLabels.TryGetValue(key, out string label) ? label : key;
        }

        /// <summary>
        /// Only spaces are removed, so names that differ only in spacing would share one id.
        /// </summary>
        private static string Id(string name) { return name.Replace(" ", ""); }
        private static string Quote(string color) { return "'" + color + "'"; }
        /// <summary>
        /// Null becomes an empty string, so header fields and names never throw here.
        /// </summary>
        private static string Enc(string text) { return WebUtility.HtmlEncode(text ?? ""); }
    }
}
