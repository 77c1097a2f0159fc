/*
 * Runs pre-run and mid-run checks on an input file and on service results, tracking each check in
 * a two-level config loaded from Config\ErrorConfig.json. The outer key is the level ("critical"
 * or "suspicious") and the inner key is the check name. In each ConfigSetting, On means the user
 * enabled the check and Alert means it fired during the run. Checks set Alert and append details
 * to Message, and GetAllErrorMessages returns the messages where both flags are true.
 * LoadErrorConfig must run first, because every lookup indexes the "critical" and "suspicious"
 * levels. EnsureDelimited builds the CSV settings that CheckForDuplicates reuses, and
 * EnsureColumnNames fills the header list that CheckForMDFields scans.
 */
using ListwarePlus.Framework;
using ListwarePlus.Windows;
using CsvHelper;
using CsvHelper.Configuration;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using ListwarePlus.DataAggregation;

namespace ListwarePlus.Checks
{
    /// <summary>
    /// One check's entry. GetAlert and GetAllErrorMessages treat a check as raised only when both
    /// On and Alert are true. Message is the text shown to the user, and checks keep appending
    /// details to it until the config is reloaded.
    /// </summary>
    internal class ConfigSetting
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public bool On { get; set; }
        public bool Alert { get; set; }
        public string Message { get; set; }
        /// <summary>Instantiates ConfigSetting</summary>
        public ConfigSetting() { }
        public override string ToString()
        {
            // For example, "Data Shift: On(True) Alert(False) " followed by the message text.
            return $"{Name}: On({On}) Alert({Alert}) {Message}";
        }
    }


    public class SanityCheck
    {
        /// <summary>
        /// Lookups by check name try "critical" first and then "suspicious". A name found in
        /// neither throws KeyNotFoundException, and a name found in both resolves to the critical
        /// entry.
        /// </summary>
        internal Dictionary<string, Dictionary<string, ConfigSetting>> config = new Dictionary<string, Dictionary<string, ConfigSetting>>();
        Encoding defaultEncoding = Encoding.UTF8;
        /// <summary>
        /// Built by EnsureDelimited and reused by CheckForDuplicates. It is null until
        /// EnsureDelimited has run.
        /// </summary>
        private CsvConfiguration csvConfig;
        public bool stopPointAlert;
        public bool stopPointOneFinished;
        /// <summary>
        /// Polled once per row inside EnsureDelimited's read loop. When it is found set, the loop
        /// clears the alerts it manages, resets the flag and returns.
        /// </summary>
        public bool stopThread;
        /// <summary>
        /// Keeps the reader reachable after its using block ends, so the BadDataException handler
        /// can read its header and raw record for the preview.
        /// </summary>
        private CsvReader csv;
        /// <summary>
        /// Set by EnsureDelimited to the number of data rows, excluding the header.
        /// </summary>
        public int inputRecordCount { get; set; }
        public int outputRecordCount { get; set; }
        public string inputFile { get; set; }

        private Encoding encoding { get; set; }
        /// <summary>
        /// 0 means the user has not picked a code page; GetFileEncoding uses this to choose between
        /// detecting and prompting.
        /// </summary>
        public int userChosenCodePage { get; set; }

        /// <summary>
        /// Header names split from the first line by EnsureColumnNames and scanned by
        /// CheckForMDFields.
        /// </summary>
        List<string> headerFields = new List<string>();
        /// <summary>
        /// Maps a two-character result-code prefix to the summed count of its four-character codes.
        /// countResultGroups rebuilds it each time it runs.
        /// </summary>
        Dictionary<string, int> codeGroups = new Dictionary<string, int>();

        /// <summary>
        /// Keyed by service class name; holds transmission results that do not halt the process for
        /// that service.
        /// </summary>
        private Dictionary<string, HashSet<string>> exceptions = new Dictionary<string, HashSet<string>>();
        /// <summary>
        /// Compared against the first two characters of a transmission result.
        /// </summary>
        private static HashSet<string> ProblematicTransmissionResults = new HashSet<string> { "GE", "GW", "SE" };

        /// <summary>
        /// Must be assigned before EnsureResultCodes or EnsureTransmissionResults can halt, because
        /// both call its cancelProcess.
        /// </summary>
        public MainForm main;


        /// <summary>
        /// A relative path, so it resolves against the process's current directory.
        /// </summary>
        private string errorConfig = @"Config\ErrorConfig.json";

        public SanityCheck()
        {
            // GE02 is exempt for these three services only; EnsureTransmissionResults checks this
            // table before halting.
            exceptions.Add("PropertyLookupDeeds", new HashSet<string>());
            exceptions.Add("PropertyLookupHomesByOwner", new HashSet<string>());
            exceptions.Add("PersonatorSearch", new HashSet<string>());
            exceptions["PropertyLookupDeeds"].Add("GE02");
            exceptions["PropertyLookupHomesByOwner"].Add("GE02");
            exceptions["PersonatorSearch"].Add("GE02");
        }

        public void LoadErrorConfig()
        {
            // Replaces the whole config, so any On flags, Alert flags and appended messages held
            // in memory are lost.
            string raw = File.ReadAllText(errorConfig, Encoding.UTF8);
            config = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, ConfigSetting>>>(raw);
        }

        public void OverwriteErrorConfig()
        {
            // Save the new config
            string json = JsonConvert.SerializeObject(config, Formatting.Indented);
            File.WriteAllText(errorConfig, json);
        }

        /// <summary>
        /// Restores the file's messages and alert state while keeping the user's on/off choices.
        /// Both levels must exist, and every preserved name must still exist in the reloaded file,
        /// or SetStatus throws.
        /// </summary>
        public void ResetConfig()
        {
            // Save which are turned on/off.
            var preserveOnOff = new Dictionary<string, bool>();
            foreach (KeyValuePair<string, ConfigSetting> kvp in config["critical"])
            {
                preserveOnOff[kvp.Key] = kvp.Value.On;
            }
            foreach (KeyValuePair<string, ConfigSetting> kvp in config["suspicious"])
            {
                preserveOnOff[kvp.Key] = kvp.Value.On;
            }

            // The reload is the only way the appended Message text and Alert flags get reset here.
            LoadErrorConfig();

            foreach (KeyValuePair<string, bool> kvp in preserveOnOff)
            {
                SetStatus(kvp.Key, kvp.Value);
            }
        }

        public List<string> GetAllErrorMessages(string selection = "ALL")
        {
            List<string> levels = new List<string>();

            if (selection == "ALL")
            {
                levels.Add("critical");
                levels.Add("suspicious");
            }
            else
            {
                // Lowercased, so "Critical" also works; a level missing from config throws
                // KeyNotFoundException.
                levels.Add(selection.ToLower());
            }

            List<string> errorMessages = new List<string>();

            foreach (string level in levels)
            {
                foreach (KeyValuePair<string, ConfigSetting> kvp in config[level])
                {
                    ConfigSetting settings = kvp.Value;
                    // A check that fired while disabled is left out.
                    if (settings.On && settings.Alert) { errorMessages.Add(settings.Message); }
                }
            }

            return errorMessages;
        }


        private long countInputFile()
        {
            long lines = 0;
            using (StreamReader r = new StreamReader(inputFile))
            {
                while (r.ReadLine() != null) { lines++; }
            }

            // Counts physical lines minus one for the header. For example, a header plus 3 rows
            // gives 3, and an empty file gives -1.
            return lines - 1;
        }

        /// <summary>
        /// Ensures header/colnames are unique.
        /// Also sets headerFields while it's at it.
        /// </summary>
        /// <param name="delimiter">file delimiter as selected by user and checked by that form.</param>
        public void EnsureColumnNames(string delimiter)
        {
            string firstLine;
            using (StreamReader r = new StreamReader(inputFile)) { firstLine = r.ReadLine(); }

            // Only the delimiter's first character is used, and the line is split as plain text
            // without regard for qualifiers.
            headerFields = firstLine.Split(new char[] { delimiter[0] }).ToList<string>();

            HashSet<string> unique = new HashSet<string>(headerFields);
            // Duplicate names shrink the set. For example, header "a,b,a" gives a set of 2 against
            // a list of 3, so the alert is raised; a unique header clears it.
            this.SetAlert("Duplicate Columns", ((unique.Count() == headerFields.Count()) ? false : true));
        }

        /// <summary>
        /// Parses the whole file once. Data Shift is raised when CsvHelper throws BadDataException,
        /// which with DetectColumnCountChanges covers a row whose field count differs from the
        /// earlier rows. It also sets inputRecordCount and reports progress to the worker.
        /// </summary>
        public void EnsureDelimited(string delimiter, string qualifier, BackgroundWorker worker, DoWorkEventArgs e)
        {
            this.csvConfig = null;
            // With no qualifier, NoEscape mode treats quote characters as plain data. Otherwise
            // the qualifier's first character is both quote and escape, so a doubled qualifier
            // inside a quoted field stands for one literal qualifier.
            if (qualifier == null)
            {
                this.csvConfig = new CsvConfiguration(CultureInfo.CurrentCulture)
                {
                    Delimiter = delimiter,
                    Mode = CsvMode.NoEscape,
                    DetectColumnCountChanges = true,
                };
            }
            else
            {
                this.csvConfig = new CsvConfiguration(CultureInfo.CurrentCulture)
                {
                    Delimiter = delimiter,
                    Escape = qualifier[0],
                    Quote = qualifier[0],
                    DetectColumnCountChanges = true,
                };
            }

            // Counts rows read, the header included; the catch block uses it to locate the bad
            // row.
            int record = 0;
            try
            {
                // FileShare.ReadWrite lets the file be opened while another handle has it open for
                // writing.
                using (var fs = System.IO.File.Open(inputFile, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                {
                    using (var bs = new System.IO.BufferedStream(fs))
                    {
                        using (var sr = new System.IO.StreamReader(bs))
                        {
                            using (var csv = new CsvReader(sr, this.csvConfig))
                            {
                                this.csv = csv;
                                while (csv.Read())
                                {
                                    if (stopThread)
                                    {
                                        // A stopped run clears these two alerts and leaves
                                        // inputRecordCount unchanged.
                                        SetAlert("Data Shift", false);
                                        SetAlert("Duplicate Columns", false);
                                        stopThread = false;
                                        return;
                                    }
                                    else
                                    {
                                        // The first row is the header; reading it as such lets
                                        // the data shift preview map a bad row's fields to it.
                                        if (record == 0)
                                        {
                                            csv.ReadHeader();
                                        }
                                        if (record % 10000 == 0)
                                        {
                                            // The percentage is the buffered stream's position
                                            // over its length. For example, 5 MB read of 20 MB
                                            // reports 25. Length is nonzero here because a row was
                                            // just read.
                                            worker.ReportProgress((int)(((float)bs.Position / bs.Length) * 100));
                                        }
                                        record++;
                                    }
                                }
                            }
                        }
                    }
                }

                // Removes the header from the count. For example, a header plus 100 rows leaves
                // record at 101, so 100 is stored.
                inputRecordCount = record - 1;
                Program.errorLog.InputRecordCount = inputRecordCount;
            }
            catch(CsvHelper.BadDataException)
            {
                // record counts the rows read before the failing one, header included, so it
                // equals the bad row's 1-based data-row number. For example, a header and 4 good
                // rows give record 5, and the 5th data row is the one that failed.
                // inputRecordCount is not set on this path.
                SetAlert("Data Shift", true);

                try
                {
                    ConfigSetting alert = config["critical"]["Data Shift"];
                    // The expected count comes from the parsed header. The actual count comes from
                    // splitting the raw record on the delimiter's first character, without regard
                    // for qualifiers.
                    alert.Message += "\r\n" + $"Record: {record}\r\n"
                                          + $"Expected fieldcount: {csv.HeaderRecord.Length}\r\n"
                                          + $"Record {record} fieldcount: {csv.Parser.RawRecord.Split(new char[] { delimiter[0] }).Count()}\r\n"
                                          + "\r\nMapped Record:\r\n"
                                          + lineWithHeaderMap(csv.HeaderRecord, csv.Parser.RawRecord, delimiter) + "\r\n";
                }
                catch(Exception)
                {
                    // When the preview cannot be built from the reader's state, only this short
                    // note is added.
                    config["critical"]["Data Shift"].Message += "\r\nCould not load the data shift preview";
                }
                return;
            }
        }

        /// <summary>
        /// Format for quick context if there is a data shift
        /// <param name="headerList">Headers to be paired with the line. Order is intentional so should be alright.</param>
        /// <param name="rawLine">The line that is mapped in order to the headers given.</param>
        ///</summary>
        private string lineWithHeaderMap(string[] headerList, string rawLine, string delimiter)
        {
            // Returns cap minus the data's length in spaces, or an empty string when the data is
            // at least cap long.
            string filler(int cap, string data)
            {
                string filling = "";
                for (int i = 0; i < cap - data.Length; i++)
                {
                    filling += " ";
                }

                return filling;
            }

            int curLongest = 0;
            string mapped;
            string[] splitrawLine;

            foreach (string field in headerList)
            {
                if (field.Length > curLongest)
                {
                    curLongest = field.Length;
                }
            }

            mapped = "";
            splitrawLine = rawLine.Split(new char[] { delimiter[0] });
            for (int i = 0; i < headerList.Count(); i++)
            {

                string valueOrEnd;

                if (i > splitrawLine.Length - 1)
                {
                    valueOrEnd = "[END OF LINE]";
                }
                else
                {
                    valueOrEnd = splitrawLine[i];
                }

                // An empty field shows as [EMPTY]. A bare line break appears only when the last
                // field is empty and the raw record ends with it, so that case is shown as the end
                // of the line.
                if (valueOrEnd == "")
                {
                    valueOrEnd = "[EMPTY]";
                }
                else if (valueOrEnd == "\r\n")
                {
                    valueOrEnd = "[END OF LINE]";
                }

                mapped += filler(curLongest, headerList[i]) + headerList[i] + ": " + valueOrEnd + "\r\n";
            }

            mapped += "[END OF HEADER LINE]";

            return mapped;
        }

        /// <summary>
        /// Sets the encoding of the input file
        /// </summary>
        private void SetFileEncoding()
        {
            // A failed detection leaves Detected null; the encoding then stays unset so that
            // GetFileEncoding prompts for it.
            var Charset = UtfUnknown.CharsetDetector.DetectFromFile(inputFile);
            var Detected = Charset.Detected;
            if (Detected == null)
            {
                this.encoding = null;
                return;
            }
            this.encoding = Detected.Encoding;
            // The message names the detected encoding, for example "Your file is encoded in
            // WINDOWS-1252." It is used only if CheckEncoding raises the alert.
            this.config["suspicious"]["Encoding Problem"].Message = "Your file is encoded in " + Detected.EncodingName.ToUpper() + ". The output file will be encoded in UTF-8.";
            Program.errorLog.Encoding = Detected.EncodingName;
        }

        /// <summary>
        /// Put up a form to set the encoding
        /// </summary>
        public void SetFileEncodingFromForm()
        {
            string reprompt = "Please enter the encoding of your input file.";
            // The form is shown again until it returns OK with a code page that
            // Encoding.GetEncoding accepts; Cancel or closing the form brings it back too.
            while (true)
            {
                using (SetEncodingForm f = new SetEncodingForm(reprompt))
                {
                    f.StartPosition = FormStartPosition.CenterParent;
                    f.Focus();
                    if (f.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            this.userChosenCodePage = f.ReturnedEncoding;
                            this.encoding = Encoding.GetEncoding(f.ReturnedEncoding);
                            break;
                        }
                        catch (ArgumentException)
                        {
                            // Encoding.GetEncoding throws ArgumentException for a code page it
                            // does not know; the next form shows this text instead.
                            reprompt = "The last encoding entered is not supported. Please try again.";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the encoding of the input file
        /// </summary>
        public Encoding GetFileEncoding()
        {
            // Try to detect, set encoding accordingly, otherwise default to prompting user.
            if (this.userChosenCodePage == 0)
            {
                SetFileEncoding();
            }
            
            if (this.encoding == null)
            {
                if (this.userChosenCodePage == 0)
                {
                    SetFileEncodingFromForm();
                }
                else
                {
                    return Encoding.GetEncoding(this.userChosenCodePage);
                }
            }

            return this.encoding;
        }

        /// <summary>
        /// Checks to ensure the encoding is UTF8
        /// </summary>
        public void CheckEncoding()
        {
            // Encoding defines no != operator, so this compares references against the
            // Encoding.UTF8 instance. The alert is only ever raised here, never cleared.
            if (this.GetFileEncoding() != defaultEncoding)
            {
                SetAlert("Encoding Problem", true);
            }
        }

        /// <summary>
        /// Looks for a record ID column in the header line and alerts if none is found.
        /// If one is found, it is checked for duplicates.
        /// </summary>
        /// <param name="delimiter">file delimiter as selected by user.</param>
        public void CheckForRecno(string delimiter)
        {
            // Runs only while the check is enabled; the duplicate check runs only if an ID column
            // was found.
            if(GetStatus("Missing Record ID"))
            {
                string firstLine;
                using (StreamReader r = new StreamReader(inputFile)) { firstLine = r.ReadLine(); }
                bool found = false;
                string[] candidates = AutoDetectInputs.variationDictionary["recno"];
                string foundField = "";       
                foreach (var field in firstLine.Split(new char[] { delimiter[0] }))
                {
                    // Each header name is lowercased before the exact lookup, so only lowercase
                    // candidate spellings can match; the first matching column wins.
                    if (candidates.Contains(field.ToLower()))
                    {
                        foundField = field;
                        found = true;
                        break;
                    }
                }

                SetAlert("Missing Record ID", (found ? false : true));

                if (found)
                {
                    // The original-case name is passed on because the dynamic records are keyed by
                    // the header text as written.
                    CheckForDuplicates(foundField);
                }
            }
        }

        /// <summary>
        /// Checks the record ID column for values that appear more than once.
        /// </summary>
        public void CheckForDuplicates(string recnoField)
        {
            // Reuses the CSV settings from EnsureDelimited, so that method must run first.
            if(GetStatus("Duplicate Record ID"))
            {
                HashSet<string> ids = new HashSet<string>();  
                int setCount = 0;

                using (var fs = System.IO.File.Open(inputFile, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                {
                    using (var bs = new System.IO.BufferedStream(fs))
                    {
                        using (var sr = new System.IO.StreamReader(bs))
                        {
                            using (var csv = new CsvReader(sr, this.csvConfig))
                            {                                
                                foreach (dynamic record in csv.GetRecords<dynamic>())
                                {
                                    IDictionary<string, object> row = record;
                                    ids.Add(row[recnoField].ToString());
                                    setCount++;

                                    // setCount grows on every row but the set grows only for a new
                                    // ID. For example, IDs A, B, A leave a set of 2 against a
                                    // count of 3, which raises the alert and resyncs the count to
                                    // 2. An ID that appears three times adds two lines to the
                                    // message.
                                    if (ids.Count != setCount)
                                    {
                                        SetAlert("Duplicate Record ID", true);
                                        ConfigSetting alert = config["suspicious"]["Duplicate Record ID"];
                                        alert.Message += "\r\n\tRecord ID [" + row[recnoField].ToString() + "] appears more than once.";
                                        setCount = ids.Count();
                                    }
                                }
                            }
                        }
                    }
                }
            }            
        }

        /// <summary>
        /// Alerts if any header field name contains "MD_".
        /// </summary>
        public void CheckForMDFields()
        {
            if(GetStatus("MD Field Found"))
            {
                foreach (string f in this.headerFields)
                {
                    // Case-sensitive substring match anywhere in the name, so "XMD_A" also
                    // matches. The alert is never cleared here.
                    if (f.Contains("MD_"))
                    {
                        SetAlert("MD Field Found", true);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// The mapped input fields are records' values. RequiredFields lists alternative sets of
        /// field names, and a match needs every field in one set. For example, with [[Address,
        /// City], [Zip]] and inputs {Zip, Name}, the second set matches. The message lists the sets
        /// tried up to the match and is appended even when a match is found.
        /// </summary>
        public bool EnsureValidServiceObject(Dictionary<string, string> records, IWS so)
        {
            HashSet<string> determinedAsInputted = new HashSet<string>(records.Values);
            bool foundAMatch = false;
            string possibleInputs = "";
            List<List<string>> required = MainForm.wsConfigs[so.GetType().Name].RequiredFields;
            foreach (List<string> localRequired in required)
            {
                HashSet<string> variationToCheck = new HashSet<string>(localRequired);
                possibleInputs += "[" + pprint(variationToCheck) + "]\r\n";
                if(variationToCheck.IsSubsetOf(determinedAsInputted))
                {
                    foundAMatch = true;
                    break;
                }
            }
            ConfigSetting alert = config["critical"]["Missing Required Inputs"];
            alert.Message += "\r\nSet Inputs: " + pprint(determinedAsInputted) + "\r\nPossible Variations:\r\n" + possibleInputs;
            SetAlert("Missing Required Inputs", (foundAMatch) ? false : true);
            return foundAMatch;
        }

        /// <summary>
        /// Joins the items with ", " and cuts the trailing two characters, so {a, b} gives "a, b"
        /// and an empty set gives "".
        /// </summary>
        private string pprint(HashSet<string> set)
        {
            string final = "";
            foreach(string item in set)
            {
                final += item + ", ";
            }
            return final.Substring(0, ((final.Length - 2 >= 0) ? final.Length - 2 : 0));
        }

        /// <summary>
        /// Halts when AE codes reach 90% of the records received. For example, AE01 at 150 and AE02
        /// at 35 out of 200 received is 92.5%, which halts. The ratio is rounded to two decimals
        /// first, so 89.996% counts as 90.
        /// </summary>
        public void EnsureResultCodes(Job currentJob, int numberOfRecordsSent)
        {
            if(GetStatus("Process Halted"))
            {
                if(numberOfRecordsSent == 0) return;

                double percent = 90;
                HashSet<string> codes = new HashSet<string>() { "AE" };

                // Locking the results dictionary serializes this enumeration with any other code
                // that locks the same object.
                lock (currentJob.Results)
                {
                    countResultGroups(currentJob.Results);
                }
                    
                foreach(KeyValuePair<string, int> entry in this.codeGroups)
                {
                    if(codes.Contains(entry.Key))
                    {
                        if(Math.Round(((double)entry.Value / currentJob.RecordsReceived) * 100, 2) >= percent)
                        {
                            SetAlert("Process Halted", true);
                            this.main.cancelProcess();
                            return;
                        }
                    }
                }               
            }           
        }

        public bool EnsureTransmissionResults(string transmissionResults)
        {
            if (String.IsNullOrWhiteSpace(transmissionResults))
            {
                return true;
            }
            else if (ProblematicTransmissionResults.Contains(transmissionResults.Substring(0, 2)))
            {
                MainForm.MidProcessMessages.Add("Received " + transmissionResults + " error(s) in the response.");
                if (GetStatus("Process Halted"))
                {
                    // The exemption matches the whole result string. For example, PersonatorSearch
                    // with "GE02" passes and returns true, while "GE05" halts.
                    if (!(exceptions.ContainsKey(MainForm.serviceObject.GetType().Name) && exceptions[MainForm.serviceObject.GetType().Name].Contains(transmissionResults)))
                    {
                        SetAlert("Process Halted", true);
                        ConfigSetting alert = config["critical"]["Process Halted"];
                        alert.Message += "\r\nTransmission Result: " + transmissionResults;
                        this.main.cancelProcess();
                        return false;                        
                    }
                } else
                {
                    // With the check disabled, a problematic result still returns false, but the
                    // run is not cancelled.
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Only four-character codes are counted, grouped by their first two characters. For
        /// example, "AE01" adds to "AE", while "AE" and "AE012" are skipped. Returns the total
        /// count of the four-character codes.
        /// </summary>
        private int countResultGroups(SortedDictionary<string, int> results)
        {
            int totalOfFour = 0;
            codeGroups.Clear();
            foreach (KeyValuePair<string, int> entry in results)
            {
                if (entry.Key.Length == 4)
                {
                    totalOfFour += entry.Value;
                    string prefix = entry.Key.Substring(0, 2);

                    if (codeGroups.Keys.Contains(prefix))
                    {
                        codeGroups[prefix] += entry.Value;
                    }
                    else
                    {
                        codeGroups[prefix] = entry.Value;
                    }
                }
            
            }
            return totalOfFour;
        }

        public void EnsureMatchingRecordCounts()
        {
            // Only for services where each input record yields one output record. The counts are
            // appended to the message whether or not they match.
            if (MainForm.serviceObject.OneToOne)
            {
                config["critical"]["Record Count Mismatch"].Message += $"\r\nInput: {inputRecordCount}\r\nOutput: {outputRecordCount}";
                SetAlert("Record Count Mismatch", (inputRecordCount != outputRecordCount));
            }
        }

        public void EnsureThresholdsAreMet()
        {

        }

        /// <summary>
        /// Returns each setting's Name, not its dictionary key. Unlike GetAllErrorMessages, a
        /// specific level must be given exactly as stored, since it is not lowercased.
        /// </summary>
        public List<string> GetErrorNames(string alertLevel = "ALL")
        {
            List<string> errorNames = new List<string>();

            if (alertLevel == "ALL")
            {
                foreach (KeyValuePair<string, Dictionary<string, ConfigSetting>> alertLevelKvp in this.config)
                {
                    foreach (KeyValuePair<string, ConfigSetting> kvp in alertLevelKvp.Value)
                    {
                        errorNames.Add(kvp.Value.Name);
                    }
                }
            }
            else
            {
                foreach (KeyValuePair<string, ConfigSetting> kvp in this.config[alertLevel])
                {
                    errorNames.Add(kvp.Value.Name);
                }
            }

            return errorNames;
        }

        public bool GetAlert(string errorName)
        {
            if (this.config["critical"].ContainsKey(errorName))
            {
                return this.config["critical"][errorName].On && this.config["critical"][errorName].Alert;
            }            

            return this.config["suspicious"][errorName].On && this.config["suspicious"][errorName].Alert;
        }

        public void SetAlert(string errorName, bool status)
        {
            if (this.config["critical"].ContainsKey(errorName))
            {
                this.config["critical"][errorName].Alert = status;
            }
            else
            {
                this.config["suspicious"][errorName].Alert = status;
            }
        }

        public void SendMessageToStatusBox(string errorName)
        {
            string alertLevel = (this.config["critical"].ContainsKey(errorName)) ? "critical" : "suspicious";
            Program.AppendStatusText(this.config[alertLevel][errorName].Message, true);
        }

        public string GetMessage(string errorName)
        {
            string alertLevel = (this.config["critical"].ContainsKey(errorName)) ? "critical" : "suspicious";
            return this.config[alertLevel][errorName].Message;
        }

        public bool GetStatus(string errorName)
        {
            if (this.config["critical"].ContainsKey(errorName))
            {
                return this.config["critical"][errorName].On;
            }

            return this.config["suspicious"][errorName].On;
        }

        public void SetStatus(string errorName, bool status)
        {
            if (this.config["critical"].ContainsKey(errorName))
            {
                this.config["critical"][errorName].On = status;
            }
            else
            {
                this.config["suspicious"][errorName].On = status;
            }
        }

        /// <summary>
        /// Flattens both levels into check key to On flag; a key present in both levels keeps the
        /// value from the level enumerated last.
        /// </summary>
        public Dictionary<string, bool> GetLightConfig()
        {
            Dictionary<string, bool> lightConfig = new Dictionary<string, bool>();
            foreach (KeyValuePair<string, Dictionary<string, ConfigSetting>> kvp1 in this.config)
            {
                foreach (KeyValuePair<string, ConfigSetting> kvp2 in kvp1.Value)
                {
                    lightConfig[kvp2.Key] = kvp2.Value.On;
                }
            }

            return lightConfig;
        }

        public void SetFromLightConfig(Dictionary<string, bool> light)
        {
            // Reloading first discards alerts and appended messages; the flags are then applied on
            // top, and a name missing from the file throws in SetStatus.
            this.LoadErrorConfig();
            foreach (KeyValuePair<string, bool> kvp in light)
            {
                this.SetStatus(kvp.Key, kvp.Value);
            }
        }
    }
}
