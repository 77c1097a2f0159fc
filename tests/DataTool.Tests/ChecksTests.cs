/*
 * Runs SanityCheck directly on small temporary CSV files and reads back which named alerts it
 * raises. Scan always loads the error config first, then checks the column names and the delimited
 * rows, in that order. Each test then adds the record-ID and MD-field checks where it needs them.
 * The last test also loads the service configs from Config\wsConfigs.json into MainForm.wsConfigs
 * before it asks whether the mapped columns cover a service's required inputs.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using ListwarePlus;
using ListwarePlus.Checks;
using ListwarePlus.Framework;
using Newtonsoft.Json;
using Xunit;

namespace DataTool.Tests
{
    /// <summary>The rules of the file checks, on small files.</summary>
    public class ChecksTests
    {
        /// <summary>
        /// Builds a new SanityCheck on each call, so the alerts of one test case never carry into
        /// the next. Env.Start runs first on every call, because each test reaches the check only
        /// through here.
        /// </summary>
        static SanityCheck Scan(string text)
        {
            Env.Start();
            SanityCheck check = new SanityCheck { inputFile = Env.TempFile("in.csv", text) };
            check.LoadErrorConfig();
            check.EnsureColumnNames(",");
            check.EnsureDelimited(",", "\"", new BackgroundWorker { WorkerReportsProgress = true }, null);
            return check;
        }

        [Theory]
        [InlineData("id,id,Name\r\n1,2,a\r\n", "Duplicate Columns", "")]
        [InlineData("id,Name\r\n1,a\r\n2,b,c\r\n", "Data Shift", "Record: 2\r\nExpected fieldcount: 2\r\nRecord 2 fieldcount: 3")]
        [InlineData("Name,Zip\r\nA B,1\r\n", "Missing Record ID", "")]
        [InlineData("RecordID,Name\r\n1,a\r\n2,b\r\n1,c\r\n", "Duplicate Record ID", "Record ID [1] appears more than once.")]
        [InlineData("id,MD_Name\r\n1,a\r\n", "MD Field Found", "")]
        public void FileChecks_RaiseOnlyTheirAlert(string text, string alert, string message)
        {
            SanityCheck check = Scan(text);
            // Skips the record-ID check once Data Shift is raised, so the shifted-row case can
            // expect Data Shift as its only alert.
            if (!check.GetAlert("Data Shift")) { check.CheckForRecno(","); }
            check.CheckForMDFields();
            // Exactly one alert may be raised, and it must be the named one. An empty expected
            // message passes Assert.Contains for any message text.
            Assert.Equal(new[] { alert }, check.GetErrorNames().Where(check.GetAlert));
            Assert.Contains(message, check.GetMessage(alert));
        }

        [Fact]
        public void FileChecks_CleanFileRaisesNothingAndCountsRecords()
        {
            // The quoted "Lee, Ann" has to count as one field; otherwise row 1 would have three
            // fields against a two-column header and be reported as shifted.
            SanityCheck check = Scan("RecordID,Name\r\n1,\"Lee, Ann\"\r\n2,b\r\n");
            check.CheckForRecno(",");
            check.CheckForMDFields();
            Assert.DoesNotContain(check.GetErrorNames(), check.GetAlert);
            // The header line is not counted, so the two data rows give 2.
            Assert.Equal(2, check.inputRecordCount);
        }

        [Fact]
        public void RequiredInputs_NeedOneFullSetOfTheService()
        {
            SanityCheck check = Scan("RecordID\r\n1\r\n");
            MainForm.wsConfigs = JsonConvert.DeserializeObject<Dictionary<string, WSConfig>>(File.ReadAllText(@"Config\wsConfigs.json"));
            IWS so = new GlobalAddress();
            // Zip and Town map only PostalCode and City, which are not a full required set. The
            // next call replaces Town with Street → AddressLine1, which passes and clears the
            // alert again.
            Assert.False(check.EnsureValidServiceObject(new Dictionary<string, string> { { "Zip", "PostalCode" }, { "Town", "City" } }, so));
            Assert.True(check.GetAlert("Missing Required Inputs"));
            Assert.True(check.EnsureValidServiceObject(new Dictionary<string, string> { { "Zip", "PostalCode" }, { "Street", "AddressLine1" } }, so));
            Assert.False(check.GetAlert("Missing Required Inputs"));
        }
    }
}
