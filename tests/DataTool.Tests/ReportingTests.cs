/*
 * Builds small Job objects from hand-made input/output record pairs and checks what the reporting
 * charts count from them, what UpdateCustomCounts adds to the job's Results, and what the HTML
 * report contains. Each fixture passes through Job.UpdateCounts, as one batch or one batch a
 * request for the property job, and then gets its ExtraData lists, so the charts read the state a
 * run leaves. Charts are built by type through Chart, which calls Calculate before reading Source.
 * AssertSource checks the order of the keys as well as their counts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ListwarePlus.DataAggregation;
using ListwarePlus.Framework;
using ListwarePlus.Reporting;
using Xunit;
using Record = ListwarePlus.Framework.Record;

namespace DataTool.Tests
{
    public class ReportingTests
    {
        /// <summary>
        /// Pairs each input column with the output field it is compared against; in these tests an
        /// empty input whose mapped output is filled is counted as appended (Phone-A). City, State
        /// and PostalCode are unmapped, so they never count.
        /// </summary>
        static readonly HashSet<Tuple<string, string>> Map = new HashSet<Tuple<string, string>>
        {
            Tuple.Create("FullName", "MD_NameFull"), Tuple.Create("Address", "MD_AddressLine1"),
            Tuple.Create("Phone", "MD_Phone"), Tuple.Create("Email", "MD_Email")
        };

        // Field/value pairs into a Record.
        static Record R(params string[] kv)
        {
            Record r = new Record();
            // Reads the arguments two at a time; an odd count throws on kv[i + 1], and a repeated
            // field keeps its last value.
            for (int i = 0; i < kv.Length; i += 2) r.fieldAndData[kv[i]] = kv[i + 1];
            return r;
        }

        // Counts the records as one batch, then fills ExtraData as the run does.
        static Job MakeJob(string service, HashSet<Tuple<string, string>> map, params (Record input, Record output)[] rows)
        {
            // FileName decides the report's name (people_Report.html), and the angle brackets in
            // ClientName are there for the escaping check in the report test.
            Job job = new Job { ServiceName = service, TotalRecords = rows.Length.ToString(), FileName = "people.csv", ClientName = "Client <A>" };
            // Both arrays come from the same rows, so input i and output i stay paired.
            job.UpdateCounts(new Batch { inputRecords = rows.Select(r => r.input).ToArray(), outputRecords = rows.Select(r => r.output).ToArray() }, "Results", map, true);
            // Only non-empty values are kept, so the fourth Personator record, which has no score,
            // adds nothing: DCS becomes 90, 45, 5 while AddressType gets S, P, S, S.
            job.ExtraData["DCS"] = Extra(rows, "MD_DeliverabilityConfidenceScore");
            job.ExtraData["AddressType"] = Extra(rows, "MD_AddressTypeCode");
            return job;
        }

        static List<string> Extra((Record input, Record output)[] rows, string field)
        {
            // TryGetValue turns a missing field into "", which the Where then drops, so missing
            // and empty are treated alike.
            return rows.Select(r => r.output.fieldAndData.TryGetValue(field, out string v) ? v : "").Where(v => v != "").ToList();
        }

        static Record In(string name, string line1, string city, string state, string zip, string phone, string email)
        {
            return R("FullName", name, "Address", line1, "City", city, "State", state, "PostalCode", zip, "Phone", phone, "Email", email);
        }

        static Record Out(string results, string name, string line1, string phone, string email, string type, string dcs)
        {
            Record r = R("MD_Results", results, "MD_NameFull", name, "MD_AddressLine1", line1, "MD_Phone", phone, "MD_Email", email, "MD_AddressTypeCode", type);
            // A null score leaves the field out entirely rather than storing an empty value.
            if (dcs != null) r.fieldAndData["MD_DeliverabilityConfidenceScore"] = dcs;
            return r;
        }

        // Four records: AS01, AS02 (PO box, appended phone), no address (AE02), bad zip (AE01).
        static Job PersonatorJob()
        {
            // Traced: the valid levels give AS01 once and AS02 once, AE02 and AE01 make Address-I
            // 2, the empty line of record three makes AddressLine1-M 1, GE01 twice makes Geocode-I
            // 2, and AC11 appears in records one and four. Only record two's phone is empty on
            // input and filled on output.
            return MakeJob("Personator", Map,
                (In("john smith", "12 Main Street", "Springfield", "IL", "62701", "555-123-4567", "john@example.com"),
                 Out("AS01,GS05,AC11,NS01,PS01,ES01,VR01,VR02,VR03", "John Smith", "12 MAIN ST", "(555) 123-4567", "john@example.com", "S", "90")),
                (In("Ann Lee", "PO Box 9", "", "", "6270", "", "info@example.com"),
                 Out("AS02,GS01,AC01,NS01,PS01,ES03,VR01,VR02", "Ann Lee", "PO BOX 9", "(555) 987-6543", "info@example.com", "P", "45")),
                (In("Cher", "", "", "", "", "12345", "not-an-email"),
                 Out("AE02,GE01,NE01,PE01,EE01", "", "", "12345", "not-an-email", "S", "5")),
                (In("Mary Jones", "5 Oak Road", "Dayton", "OH", "123", "", ""),
                 Out("AE01,GE01,AC11,NS01", "Mary Jones", "5 OAK RD", "", "", "S", null)));
        }

        static Job GlobalAddressJob()
        {
            Record Addr(string line1) => R("Address", line1);
            Record Res(string results) => R("MD_Results", results, "MD_AddressLine1", "", "MD_CountryISO3166_1_Alpha2", "US");
            // Expected: AV25 and AV24 count as Address-V, AV12 as Address-P and AE01 as Address-I.
            return MakeJob("GlobalAddress", Map, (Addr("1 A St"), Res("AV25,GS05")), (Addr("2 B St"), Res("AV24,GS01")),
                (Addr("3 C St"), Res("AV12,GS01")), (Addr("4 D St"), Res("AE01,GE01")));
        }

        // One request a record (not one-to-one): a YS01 match, a YS02 match and no answer.
        static Job PropertyJob()
        {
            Job job = new Job { ServiceName = "PropertyLookupDeeds", TotalRecords = "3", FileName = "deeds.csv" };
            HashSet<Tuple<string, string>> none = new HashSet<Tuple<string, string>>();
            // A null result stands for a request that got no answer, so its batch has an input
            // record but no output record.
            foreach (string results in new[] { "YS01", "YS02", null })
            {
                Record[] output = results == null ? new Record[0] : new[] { R("MD_Results", results) };
                // The empty map means no appends can be counted, which is why every append count
                // is zero for this job.
                job.UpdateCounts(new Batch { inputRecords = new[] { R("Address", "x") }, outputRecords = output }, "Results", none, false);
            }
            return job;
        }

        static Dictionary<string, int> Chart<T>(Job job, string name) where T : SmartChart
        {
            // The chart is made through its (Job, string) constructor by reflection; a chart type
            // without one makes CreateInstance throw.
            SmartChart chart = (SmartChart)Activator.CreateInstance(typeof(T), new object[] { job, name });
            chart.Calculate();
            return chart.Source;
        }

        static void AssertSource(Dictionary<string, int> source, params (string key, int count)[] expected)
        {
            // Comparing "key=count" strings as sequences makes a listed key with a zero count, and
            // the key order, part of the check.
            Assert.Equal(expected.Select(e => e.key + "=" + e.count), source.Select(kv => kv.Key + "=" + kv.Value));
        }

        [Fact]
        public void AddressCharts_CountLevelsInvalidAndMissing()
        {
            Job job = PersonatorJob();
            // AS03 is expected with 0 although no record has it, so these charts list their keys
            // even when nothing matched.
            AssertSource(Chart<AddressChart>(job, "Valid Address Levels"), ("AS01", 1), ("AS02", 1), ("AS03", 0), ("Address-I", 2), ("AddressLine1-M", 1));
            AssertSource(Chart<AddressTypeChart>(job, "Address Types"), ("Address-S", 3), ("Address-P", 1));
            AssertSource(Chart<GeocodingChart>(job, "Geocoding Levels"), ("GS01", 1), ("GS05", 1), ("Geocode-I", 2));
            AssertSource(Chart<GlobalAddressChart>(GlobalAddressJob(), "Verified Address Levels"), ("Address-V", 2), ("Address-P", 1), ("Address-I", 1));
        }

        [Fact]
        public void BarCharts_CountUpliftsAndAppendsWithZeroForAbsent()
        {
            Job job = PersonatorJob();
            AssertSource(Chart<AddressUpliftsChart>(job, "Address Uplifts"), ("AC01", 1), ("AC02", 0), ("AC03", 0), ("AC10", 0), ("AC11", 2));
            AssertSource(Chart<ContactAppendChart>(job, "Contact Data Append Rates"), ("NameFull-A", 0), ("AddressLine1-A", 0), ("Phone-A", 1), ("Email-A", 0));
            AssertSource(Chart<ContactAppendChart>(PropertyJob(), "Contact Data Append Rates"), ("NameFull-A", 0), ("AddressLine1-A", 0), ("Phone-A", 0), ("Email-A", 0));
            Assert.Equal(ReportGenerator.BAR, new AddressUpliftsChart(job, "Address Uplifts").ChartType);
            Assert.Equal(ReportGenerator.BAR, new ContactAppendChart(job, "Contact Data Append Rates").ChartType);
        }

        [Fact]
        public void PropertyMatchChart_CountsMatchesAndMissing()
        {
            AssertSource(Chart<PropertyMatchChart>(PropertyJob(), "PropertyLookup Match Levels"), ("YS01", 1), ("YS02", 1), ("Property-M", 1));
        }

        [Fact]
        public void UpdateCustomCounts_AddsChartKeysToResults()
        {
            Job job = PersonatorJob();
            // Adds the chart-derived keys (the -I, -M and -S counts) to Results after the batches
            // have been counted.
            job.UpdateCustomCounts();
            Assert.Equal(2, job.Results["Address-I"]);
            Assert.Equal(1, job.Results["AddressLine1-M"]);
            Assert.Equal(3, job.Results["Address-S"]);
            Assert.Equal(2, job.Results["Geocode-I"]);
            Assert.Equal(1, job.Results["GS05"]); // plain codes are left as counted
            Assert.False(job.Results.ContainsKey("Phone-A")); // already a delta

            Job property = PropertyJob();
            property.UpdateCustomCounts();
            Assert.Equal(1, property.Results["Property-M"]);
        }

        [Fact]
        public void GenerateReport_WritesEveryChartWithDataOfTheService()
        {
            Job job = PersonatorJob();
            // A fresh folder for each run keeps reports from earlier runs out of the check.
            string folder = Path.Combine(Path.GetTempPath(), "ReportingTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string path = ReportGenerator.GenerateReport(job, folder);
                Assert.Equal(Path.Combine(folder, "people_Report.html"), path);
                string html = File.ReadAllText(path);

                Dictionary<string, Tuple<string, List<string>, bool>> filters = ReportGenerator.GetFilters();
                // Every filter name must have a chart class in ChartMap.
                Assert.All(filters.Keys, name => Assert.True(SmartChart.ChartMap.ContainsKey(name), name));
                List<string> personator = filters.Where(f => f.Value.Item2.Contains("Personator")).Select(f => f.Key).ToList();
                Assert.Equal(11, personator.Count);
                foreach (string name in personator)
                {
                    // A chart's element id is its name with the spaces removed, e.g. "Valid
                    // Address Levels" gives ValidAddressLevels.
                    string id = name.Replace(" ", "");
                    // ES10-ES13 stay under the uplift threshold, so that chart has no data.
                    bool expected = name != "Email Uplifts";
                    Assert.Equal(expected, html.Contains("<canvas id=\"" + id + "\""));
                    Assert.Equal(expected, html.Contains("var " + id + " = new Chart("));
                }
                // Property Lookup's chart belongs to another service, so it must not appear in a
                // Personator report.
                Assert.DoesNotContain("PropertyLookupMatchLevels", html);
                Assert.Contains("https://cdn.jsdelivr.net/npm/chart.js", html);
                Assert.Contains("Client &lt;A&gt;", html);
                // The summary: one column per category, one series per label.
                Assert.Contains("labels: [\"Addresses\", \"Names\", \"Phones\", \"Emails\"]", html);
                foreach (string series in new[] { "Good", "Bad", "Missing" })
                    Assert.Contains("label: '" + series + "'", html);
                // Address-I counts 2 of the 4 records, which the table shows as 50.00%.
                Assert.Contains("<tr><td>Address-I</td><td>2</td><td>50.00%</td></tr>", html);
            }
            finally
            {
                // Deleting recursively in finally removes the folder even when an assertion above
                // fails.
                Directory.Delete(folder, true);
            }
        }
    }
}
