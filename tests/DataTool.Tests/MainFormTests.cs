/*
 * Drives the main window's Check File and Run buttons on generated CSV files. Each test then
 * checks the status text, the output CSV and report HTML written beside the input, and the JSON
 * stats lists in the DataAgg folder. People builds numbered rows of a name, an address, a phone
 * and an email. Entries counts the items in one stats list, so a test can compare the count before
 * and after a single run. Several tests change shared state, MainForm.wsConfigs or a
 * MainForm.check status, before they click.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ListwarePlus;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DataTool.Tests
{
    /// <summary>The jobs of the main window, through its buttons, against the stand-in.</summary>
    public class MainFormTests
    {
        /// <summary>
        /// Same header for every People file; Run_WritesOutputStatsEntryAndReport also expects the
        /// output header to begin with it.
        /// </summary>
        const string Header = "RecordID,Name,Address,City,State,Zip,Phone,Email\r\n";

        static string People(int count)
        {
            return Header + string.Concat(Enumerable.Range(1, count).Select(i =>
                $"{i},Ann Lee{i},{i} Main Street,Springfield,IL,62701,217-555-{i:0000},ann{i}@example.com\r\n"));
        }

        static int Entries(string file)
        {
            string path = Path.Combine("DataAgg", file);
            // Returns 0 when the list file does not exist yet, so a before+1 comparison still
            // holds on the first run.
            return File.Exists(path) ? JArray.Parse(File.ReadAllText(path)).Count : 0;
        }

        [Fact]
        public void Start_FillsServicesAndChecks()
        {
            using (MainForm form = Env.Window())
            {
                Assert.Equal(new[] { "Personator", "GlobalAddress", "GlobalPhone", "GlobalEmail", "PropertyLookupDeeds" },
                             Env.Get<ComboBox>(form, "serviceComboBox").Items.Cast<string>());
                Assert.Equal(9, MainForm.check.GetErrorNames().Count);
                Assert.True(File.Exists(Path.Combine("DataAgg", "ErrorLogs_Stats.json")));
            }
        }

        [Fact]
        public void CheckFile_ReportsDataShiftMappedToTheHeader()
        {
            using (MainForm form = Env.Window())
            {
                Env.Set(form, Env.TempFile("shift.csv", "RecordID,Name,Address,Zip\r\n1,A B,1 Main St,62701\r\n2,C D,2 Main St,Apt 3,62701\r\n"), "Personator");
                Assert.Equal(new[] { "Name", "Address", "Zip" }, Env.Get<CheckedListBox>(form, "inputColumnsCheckedListBox").CheckedItems.Cast<string>());
                string status = Env.Click(form, "checkFileButton");
                // Row 2 has five values, because "Apt 3" adds one against the four header columns.
                // Listed against the header, 2, C D, 2 Main St and Apt 3 fall under RecordID,
                // Name, Address and Zip. The fifth value, 62701, comes after the end-of-header
                // marker.
                Assert.Contains("Record: 2\r\nExpected fieldcount: 4\r\nRecord 2 fieldcount: 5", status);
                Assert.Contains("     Zip: Apt 3\r\n[END OF HEADER LINE]", status);
            }
        }

        [Fact]
        public void CheckFile_WithoutFileOrService_OnlySaysSo()
        {
            using (MainForm form = Env.Window())
            {
                // With no file set, the message ends with an empty path. With a file but no
                // service chosen, Run stops with the service prompt instead.
                Assert.Equal("Input file not found: \r\n", Env.Click(form, "checkFileButton"));
                Env.Get<TextBox>(form, "inputFileTextBox").Text = Env.TempFile("a.csv", People(1));
                Assert.Equal("Please choose a service.\r\n", Env.Click(form, "runButton"));
            }
        }

        [Fact]
        public void Run_WritesOutputStatsEntryAndReport()
        {
            using (MainForm form = Env.Window())
            {
                string input = Env.TempFile("people.csv", People(20));
                Env.Set(form, input, "Personator");
                Env.Get<NumericUpDown>(form, "threadsNumericUpDown").Value = 3;
                int before = Entries("Personator_Stats.json");
                string status = Env.Click(form, "runButton");

                string folder = Path.GetDirectoryName(input);
                string[] output = File.ReadAllLines(Path.Combine(folder, "people_Output.csv"));
                // Expects 20 data rows plus the header line.
                Assert.Equal(21, output.Length);
                Assert.StartsWith(Header.TrimEnd() + ",MD_NameFull,", output[0]);
                Assert.EndsWith(",MD_Results", output[0]);
                Assert.EndsWith("\"NS01,AS01,AC11,GS05,PS01,ES01,VR01,VR02,VR03\"", output[20]);
                Assert.Equal(before + 1, Entries("Personator_Stats.json"));
                JObject entry = (JObject)JArray.Parse(File.ReadAllText(Path.Combine("DataAgg", "Personator_Stats.json"))).Last;
                Assert.Equal("20", (string)entry["TotalRecords"]);
                Assert.Equal(20, (int)entry["Results"]["AS01"]);
                Assert.Equal(20, (int)entry["Results"]["Address-S"]);
                Assert.Contains("new Chart(", File.ReadAllText(Path.Combine(folder, "people_Report.html")));
                Assert.Contains("Done: 20 records", status);
            }
        }

        [Fact]
        public void Run_HaltsOnMostlyAddressErrors()
        {
            using (MainForm form = Env.Window())
            {
                // Every one of the 10 rows has the one-digit zip "1". StubServer.Address finds
                // that zip invalid, so no row reaches AS01 or AS02. The run is expected to halt
                // before writing bad_Output.csv and to add one error-log entry.
                string input = Env.TempFile("bad.csv", "RecordID,Address,Zip\r\n" + string.Concat(Enumerable.Range(1, 10).Select(i => $"{i},{i} Nowhere,1\r\n")));
                Env.Set(form, input, "Personator");
                int before = Entries("ErrorLogs_Stats.json");
                Assert.Contains("Process Halted", Env.Click(form, "runButton"));
                Assert.Equal(before + 1, Entries("ErrorLogs_Stats.json"));
                Assert.False(File.Exists(Path.Combine(Path.GetDirectoryName(input), "bad_Output.csv")));
            }
        }

        [Fact]
        public void Run_HaltsOnTransmissionErrorsButExcusesGE02ForPropertyLookup()
        {
            using (MainForm form = Env.Window())
            {
                // Row 2 has an empty zip, and the PropertyLookupDeeds branch of StubServer.Process
                // answers such a row with GE02. For this service GE02 is only reported: the run
                // still completes and writes a header and two rows.
                string input = Env.TempFile("deeds.csv", "RecordID,Address,Zip\r\n1,1 Main St,62701\r\n2,2 Main St,\r\n");
                Env.Set(form, input, "PropertyLookupDeeds");
                string status = Env.Click(form, "runButton");
                Assert.Contains("Received GE02 error(s) in the response.", status);
                Assert.Contains("Done: 2 records", status);
                Assert.Equal(3, File.ReadAllLines(Path.Combine(Path.GetDirectoryName(input), "deeds_Output.csv")).Length);

                // The halted run after it logs its own output count, not the earlier run's.
                Env.Set(form, Env.TempFile("people.csv", People(2)), "Personator", "");
                // SE01 is the stub's reply to a blank CustomerID, and that reply carries no
                // records. The error entry is therefore expected to log 0 output records, not the
                // two rows from the PropertyLookupDeeds run before it.
                int before = Entries("ErrorLogs_Stats.json");
                status = Env.Click(form, "runButton");
                Assert.Contains("Transmission Result: SE01", status);
                Assert.Equal(before + 1, Entries("ErrorLogs_Stats.json"));
                Assert.Equal(0, (int)JArray.Parse(File.ReadAllText(Path.Combine("DataAgg", "ErrorLogs_Stats.json"))).Last["OutputRecordCount"]);
            }
        }

        [Fact]
        public void Run_FailedRequestIsLogged()
        {
            using (MainForm form = Env.Window())
            {
                Env.Set(form, Env.TempFile("people.csv", People(2)), "GlobalEmail");
                // Moves the endpoint away from the stub's default port 8555, so the request is
                // expected to fail and to be logged as one new error entry. MainForm.wsConfigs is
                // shared, so this endpoint stays changed after the test.
                MainForm.wsConfigs["GlobalEmail"].Endpoint = "http://localhost:18599/GlobalEmail";
                int before = Entries("ErrorLogs_Stats.json");
                Assert.Contains("Request failed: ", Env.Click(form, "runButton"));
                Assert.Equal(before + 1, Entries("ErrorLogs_Stats.json"));
            }
        }

        [Fact]
        public void Run_ReportsRecordCountMismatch()
        {
            using (MainForm form = Env.Window())
            {
                // With the halt check off, a refused licence comes back with no records.
                MainForm.check.SetStatus("Process Halted", false);
                // Three input rows against a reply with no records are expected to raise Record
                // Count Mismatch instead of halting the run.
                Env.Set(form, Env.TempFile("people.csv", People(3)), "GlobalPhone", "");
                Assert.Contains("Input: 3\r\nOutput: 0", Env.Click(form, "runButton"));
                Assert.True(MainForm.check.GetAlert("Record Count Mismatch"));
            }
        }
    }
}
