/*
 * Drives a check-then-run workflow for one delimited file and one web service. The form collects
 * the file, delimiter, qualifier, service, license, options and columns; Check File and Run both
 * start the same scan on scanWorker, which hands the file to the shared SanityCheck. When the scan
 * ends, finishChecks runs the remaining checks and maps header fields to service inputs, and a Run
 * that passes goes on to runJob on its own thread. runJob splits the records into batches, sends
 * them on worker threads that claim batches through one shared counter, then writes the output
 * file, the statistics entry and the report. Failures from any thread go through logError.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CsvHelper;
using CsvHelper.Configuration;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ListwarePlus.Checks;
using ListwarePlus.DataAggregation;
using ListwarePlus.Framework;
using ListwarePlus.Reporting;
using ListwarePlus.Windows;

namespace ListwarePlus
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Copied into job.POCBVersion for each run's statistics entry.
        /// </summary>
        public static string _version = "1.0.0";
        /// <summary>
        /// Filled once in the constructor and keyed by service class name; only entries with an
        /// Endpoint are offered in the service list.
        /// </summary>
        public static Dictionary<string, WSConfig> wsConfigs;
        /// <summary>
        /// Replaced at each run with the service's configured pairs whose first element is empty or
        /// names an input field that the file maps.
        /// </summary>
        public static HashSet<Tuple<string, string>> beforeAfterMap = new HashSet<Tuple<string, string>>();
        /// <summary>Service input field to the input header that holds it.</summary>
        public static Dictionary<string, string> inputAliases = new Dictionary<string, string>();
        /// <summary>
        /// Cleared when each scan starts and again when flushMidProcessMessages prints it, so
        /// messages never carry over between runs.
        /// </summary>
        public static List<string> MidProcessMessages = new List<string>();
        /// <summary>
        /// Set in finishChecks; null until the first check, which is why logError reads it with ?.
        /// operators. Each run thread builds its own instance instead of sharing this one.
        /// </summary>
        public static IWS serviceObject;
        /// <summary>
        /// One SanityCheck shared by the form, the scan worker and every run thread; the run
        /// threads lock on it when they update shared results.
        /// </summary>
        public static SanityCheck check;

        /// <summary>
        /// The three save folders sit under Saves in the working directory and are created in the
        /// constructor.
        /// </summary>
        public string savedServiceSettingsDir;
        public string savedFileSettingsDir;
        public string previousRunsDir;

        /// <summary>
        /// logError locks on this object, so only one error entry is filled and written at a time.
        /// </summary>
        private ErrorLogger errorLogger = new ErrorLogger();
        /// <summary>
        /// Set at the start of each run; logError reads its HashID through ?. because it is null
        /// before the first run.
        /// </summary>
        private Job job;
        /// <summary>
        /// Written by cancelProcess from the UI thread or a failing run thread and read by the
        /// batch loop; volatile so that loop sees the change without a lock.
        /// </summary>
        private volatile bool cancelled;

        public MainForm()
        {
            InitializeComponent();
            Program.mainWindow = this;

            // Relative paths resolve against the working directory, so DataAgg and Saves follow
            // wherever the program was started.
            string dataAggDir = Path.GetFullPath("DataAgg");
            previousRunsDir = Path.GetFullPath("Saves");
            savedServiceSettingsDir = Path.Combine(previousRunsDir, "Services");
            savedFileSettingsDir = Path.Combine(previousRunsDir, "Files");
            Directory.CreateDirectory(dataAggDir);
            Directory.CreateDirectory(savedServiceSettingsDir);
            Directory.CreateDirectory(savedFileSettingsDir);

            // A missing or unreadable config file makes File.ReadAllText throw here, so the form
            // cannot be built.
            wsConfigs = JsonConvert.DeserializeObject<Dictionary<string, WSConfig>>(File.ReadAllText(@"Config\wsConfigs.json"));
            // Job and ErrorLogger rebuild these names from the folder, so they must match.
            foreach (KeyValuePair<string, WSConfig> kv in wsConfigs)
            {
                // For example, the key Personator gets DataAgg\Personator_Stats.json.
                kv.Value.DataAggPath = Path.Combine(dataAggDir, kv.Key + "_Stats.json");
            }
            errorLogger.InitializeLogger();

            check = new SanityCheck { main = this };
            check.LoadErrorConfig();
            // Only the keys go into the list, and serviceName reads them back as strings.
            serviceComboBox.Items.AddRange(wsConfigs.Keys.Where(k => wsConfigs[k].Endpoint != null).ToArray());
        }

        /// <summary>Runs an action on the window's thread, or at once when no handle exists yet.</summary>
        internal void onUiThread(Action action)
        {
            // Invoke waits until the action has run, so values it assigns are set once this
            // returns; runJob and its workers rely on this to read controls.
            if (InvokeRequired) { Invoke(action); } else { action(); }
        }

        private string delimiter { get { return delimiterTextBox.Text; } }
        /// <summary>
        /// An empty qualifier box means no quoting at all; otherwise only its first character is
        /// used.
        /// </summary>
        private string qualifier { get { return qualifierTextBox.Text == "" ? null : qualifierTextBox.Text; } }
        private string serviceName { get { return (string)serviceComboBox.SelectedItem; } }

        private Dictionary<string, string> options()
        {
            // Each line is split at its first colon, so "Key: a:b" gives key "Key" and value
            // "a:b". Lines without a colon are skipped, and a repeated key makes ToDictionary
            // throw.
            return optionsTextBox.Lines.Where(l => l.Contains(':'))
                                       .ToDictionary(l => l.Substring(0, l.IndexOf(':')).Trim(), l => l.Substring(l.IndexOf(':') + 1).Trim());
        }

        private IWS createServiceObject()
        {
            // The chosen name must match a class in ListwarePlus.Framework. This reads controls,
            // so off the UI thread it must go through onUiThread.
            IWS so = (IWS)Activator.CreateInstance(Type.GetType("ListwarePlus.Framework." + serviceName));
            so.UserLicense = licenseTextBox.Text;
            so.ServiceOptions = options();
            so.OutputColumns = outputColumnsCheckedListBox.CheckedItems.Cast<string>().ToArray();
            return so;
        }

        /// <summary>
        /// Lists the header of the input file, with the fields that the chosen service takes checked.
        /// </summary>
        private void fillInputColumns(IEnumerable<string> checkedColumns = null)
        {
            inputColumnsCheckedListBox.Items.Clear();
            // The list is cleared first, so a missing file or an empty delimiter leaves it empty.
            if (!File.Exists(inputFileTextBox.Text) || delimiter == "") { return; }
            // The first line is split on the delimiter's first character, then the qualifier is
            // trimmed from both ends of each piece: "id","name" gives id and name. An empty file
            // gives an empty header.
            string[] header = File.ReadLines(inputFileTextBox.Text).FirstOrDefault()?.Split(delimiter[0]).Select(f => qualifier == null ? f : f.Trim(qualifier[0])).ToArray() ?? new string[0];
            if (checkedColumns == null)
            {
                // With no saved list, the header fields that DetectInputs maps for the chosen
                // service are checked; with no service, none are.
                checkedColumns = serviceName == null ? new string[0] : AutoDetectInputs.DetectInputs(header, wsConfigs[serviceName].InputColumns).Keys.ToArray();
            }
            foreach (string field in header)
            {
                // Items.Add returns the new index, which SetItemChecked needs.
                inputColumnsCheckedListBox.SetItemChecked(inputColumnsCheckedListBox.Items.Add(field), checkedColumns.Contains(field));
            }
        }

        private void inputFileTextBox_TextChanged(object sender, EventArgs e)
        {
            // Every change of path, whether typed, from Browse or from a loaded save, resets this
            // value and re-reads the header.
            check.userChosenCodePage = 0;
            fillInputColumns();
        }

        private void serviceComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            WSConfig settings = wsConfigs[serviceName];
            // Output columns are rebuilt from the config with all of them checked, and the options
            // box gets the config defaults, replacing any edits.
            outputColumnsCheckedListBox.Items.Clear();
            foreach (string column in settings.OutputColumns)
            {
                outputColumnsCheckedListBox.SetItemChecked(outputColumnsCheckedListBox.Items.Add(column), true);
            }
            optionsTextBox.Lines = settings.ServiceOptions.Select(o => o.Key + ":" + o.Value).ToArray();
            // Input detection depends on the service, so the header is matched again.
            fillInputColumns();
        }

        private void inputBrowseButton_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "Delimited Files|*.csv;*.txt|All Files|*.*" })
            {
                // Setting Text fires TextChanged, which fills the input columns.
                if (dialog.ShowDialog() == DialogResult.OK) { inputFileTextBox.Text = dialog.FileName; }
            }
        }

        private void jobFolderBrowseButton_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                if (dialog.ShowDialog() == DialogResult.OK) { jobFolderTextBox.Text = dialog.SelectedPath; }
            }
        }

        /// <summary>
        /// Check File and Run share the scan; the flag passed on decides whether runJob follows.
        /// </summary>
        private void checkFileButton_Click(object sender, EventArgs e) { startScan(false); }

        private void runButton_Click(object sender, EventArgs e) { startScan(true); }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            cancelProcess();
            Program.AppendStatusText("Cancelled.", true);
        }

        private void configureChecksButton_Click(object sender, EventArgs e)
        {
            using (SanityChecksConfigureForm form = new SanityChecksConfigureForm(check))
            {
                form.ShowDialog(this);
            }
            // After the dialog closes, whatever its result, the check's config is reset and then
            // written back.
            check.ResetConfig();
            check.OverwriteErrorConfig();
        }

        private void loadSavesButton_Click(object sender, EventArgs e)
        {
            // Shown without blocking and owned by this form.
            new LoadConfigWindow(this).Show(this);
        }

        private void setBusy(bool busy)
        {
            onUiThread(() =>
            {
                // The buttons are flipped together, so a scan can only start while no other scan
                // or run is active.
                checkFileButton.Enabled = runButton.Enabled = !busy;
                cancelButton.Enabled = busy;
            });
        }

        /// <summary>Stops the file scan or the batches of a run.</summary>
        public void cancelProcess()
        {
            cancelled = true;
            // cancelled stops a run between batches; stopThread is raised only while the scan is
            // active.
            if (scanWorker.IsBusy) { check.stopThread = true; }
        }

        /// <summary>
        /// Check File, and the first step of Run: the scan of the file runs on the background worker.
        /// </summary>
        private void startScan(bool run)
        {
            if (!File.Exists(inputFileTextBox.Text))
            {
                Program.AppendStatusText("Input file not found: " + inputFileTextBox.Text, true);
                return;
            }
            if (serviceName == null)
            {
                Program.AppendStatusText("Please choose a service.", true);
                return;
            }
            // State from a previous check or run is cleared here, including a fresh error log
            // entry, before the worker starts.
            check.ResetConfig();
            Program.errorLog = new ErrorLog();
            MidProcessMessages.Clear();
            check.inputFile = inputFileTextBox.Text;
            check.stopThread = false;
            check.inputRecordCount = 0;
            check.outputRecordCount = 0;
            cancelled = false;
            setBusy(true);
            Program.AppendStatusText("Checking " + check.inputFile + " ...", true);
            // The run flag travels as the worker argument and comes back as e.Result in the
            // completion handler.
            scanWorker.RunWorkerAsync(run);
        }

        private void scanWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread; the worker and e are passed on so the scan can report
            // progress.
            check.EnsureColumnNames(delimiter);
            check.EnsureDelimited(delimiter, qualifier, scanWorker, e);
            e.Result = e.Argument;
        }

        private void scanWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // ProgressBar.Value throws outside Minimum..Maximum, so the reported percent is
            // clamped to 0..100.
            progressBar.Value = Math.Min(100, Math.Max(0, e.ProgressPercentage));
        }

        private void scanWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Rethrowing sends a scan failure to the same catch as a failure in the checks
                // below.
                if (e.Error != null) { throw e.Error; }
                if (cancelled) { setBusy(false); return; }
                // The checks run for Check File too, so its alerts are reported even when no run
                // follows.
                bool ready = finishChecks();
                if ((bool)e.Result && ready)
                {
                    // A background thread does not keep the process alive. Returning skips
                    // setBusy, since runJob's finally block resets the buttons.
                    new Thread(runJob) { IsBackground = true }.Start();
                    return;
                }
            }
            catch (Exception ex)
            {
                Program.AppendStatusText("Error: " + ex.Message, true);
                logError(ex.Message, ex.StackTrace);
            }
            setBusy(false);
        }

        /// <summary>
        /// The checks after the scan; each alert that is on goes to the status box. Returns whether
        /// a run may go on: no critical alert and at least one record.
        /// </summary>
        private bool finishChecks()
        {
            check.CheckEncoding();
            // A file that could not be parsed has no record IDs to read.
            if (!check.GetAlert("Data Shift") && !check.GetAlert("Duplicate Columns"))
            {
                // The encoding check above always runs; this one needs the file to have been split
                // into columns.
                check.CheckForRecno(delimiter);
            }
            check.CheckForMDFields();

            serviceObject = createServiceObject();
            // Only the checked header fields take part, so unchecking a field keeps it from the
            // service.
            Dictionary<string, string> map = AutoDetectInputs.DetectInputs(inputColumnsCheckedListBox.CheckedItems.Cast<string>(), serviceObject.InputColumns);
            // Inverted to service field to header: header "Zip Code" lowers to a variation of
            // postalcode, so map["Zip Code"] is the service field, and inputAliases goes from that
            // field back to "Zip Code".
            inputAliases = map.ToDictionary(kv => kv.Value, kv => kv.Key);
            check.EnsureValidServiceObject(map, serviceObject);

            // Every alert that is on is printed, whatever its severity; only critical ones block
            // the run.
            foreach (string name in check.GetErrorNames())
            {
                if (check.GetAlert(name)) { check.SendMessageToStatusBox(name); }
            }
            Program.AppendStatusText("Records found: " + check.inputRecordCount, true);
            return check.GetAllErrorMessages("critical").Count == 0 && check.inputRecordCount > 0;
        }

        private void writeSaves(string timestamp)
        {
            // The service save and the file save share one timestamp; loadSavedService and
            // loadSavedFile read back these same keys.
            JObject serviceSave = new JObject
            {
                ["service"] = serviceName,
                ["threadcount"] = threadsNumericUpDown.Value.ToString(),
                ["options"] = JObject.FromObject(options()),
                ["outputColumns"] = new JArray(outputColumnsCheckedListBox.CheckedItems.Cast<string>()),
                ["timestamp"] = timestamp,
                ["checks"] = JObject.FromObject(check.GetLightConfig())
            };
            // Named by service and timestamp, so every run adds a new file.
            File.WriteAllText(Path.Combine(savedServiceSettingsDir, serviceName + "_" + timestamp + ".json"), serviceSave.ToString());
            JObject fileSave = new JObject
            {
                ["inFile"] = inputFileTextBox.Text,
                ["jobFolder"] = jobFolderTextBox.Text,
                ["inputColumns"] = new JArray(inputColumnsCheckedListBox.CheckedItems.Cast<string>()),
                ["timestamp"] = timestamp
            };
            File.WriteAllText(Path.Combine(savedFileSettingsDir, Path.GetFileNameWithoutExtension(inputFileTextBox.Text) + "_" + timestamp + ".json"), fileSave.ToString());
        }

        private CsvConfiguration csvConfiguration()
        {
            CsvConfiguration config = new CsvConfiguration(CultureInfo.InvariantCulture) { Delimiter = delimiter };
            // Without a qualifier, NoEscape makes quote characters plain data; with one, it serves
            // as both quote and escape, so a doubled qualifier inside a field reads as one.
            if (qualifier == null) { config.Mode = CsvMode.NoEscape; } else { config.Quote = config.Escape = qualifier[0]; }
            return config;
        }

        private List<Record> readRecords(out string[] header)
        {
            List<Record> records = new List<Record>();
            // The encoding comes from the check, so the scan must have run first.
            using (StreamReader reader = new StreamReader(check.inputFile, check.GetFileEncoding()))
            using (CsvReader csv = new CsvReader(reader, csvConfiguration()))
            {
                csv.Read();
                // The first row is read as the header, and each later row is keyed by those names
                // through its field positions.
                csv.ReadHeader();
                header = csv.HeaderRecord;
                while (csv.Read())
                {
                    Record record = new Record();
                    // If two header names are the same, the later column overwrites the earlier
                    // one in the record.
                    for (int i = 0; i < header.Length; i++) { record.fieldAndData[header[i]] = csv.GetField(i); }
                    records.Add(record);
                }
            }
            return records;
        }

        /// <summary>
        /// The run after a clean check: batches on the chosen number of threads, then the output
        /// file, the statistics entry and the report.
        /// </summary>
        private void runJob()
        {
            try
            {
                Stopwatch watch = Stopwatch.StartNew();
                // Shared by both save file names and the job's hash, so one run's files can be
                // matched up.
                string timestamp = DateTime.Now.ToString("yyyyMMddHHmmssffff");
                string service = null, jobFolder = null, inputFile = check.inputFile;
                int threadCount = 1;
                string[] outputColumns = null;
                // Controls are read once on the UI thread; the worker threads then use only these
                // locals.
                onUiThread(() =>
                {
                    writeSaves(timestamp);
                    service = serviceName;
                    // With no job folder, output goes next to the input file.
                    jobFolder = jobFolderTextBox.Text == "" ? Path.GetDirectoryName(Path.GetFullPath(inputFile)) : jobFolderTextBox.Text;
                    threadCount = (int)threadsNumericUpDown.Value;
                    // "Results" is always appended, so every output row gets MD_Results.
                    outputColumns = outputColumnsCheckedListBox.CheckedItems.Cast<string>().Concat(new[] { "Results" }).ToArray();
                });
                WSConfig settings = wsConfigs[service];
                beforeAfterMap = new HashSet<Tuple<string, string>>(settings.BeforeAfterMap
                    .Where(p => p[0] == "" || inputAliases.ContainsKey(p[0]))
                    .Select(p => Tuple.Create(p[0], p[1])));

                string[] header;
                List<Record> records = readRecords(out header);
                job = new Job { TimeStarted = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), SourcedFromRun = true };
                job.pickDataLog(service);
                job.ExtraData["DCS"] = new List<string>();
                job.ExtraData["AddressType"] = new List<string>();

                // At least one record per batch: 250 records at 100 per request give batches of
                // 100, 100 and 50, and a zero or negative setting gives one record per batch.
                int size = Math.Max(1, settings.MaxRecordsPerRequest);
                List<Record[]> batches = new List<Record[]>();
                for (int i = 0; i < records.Count; i += size) { batches.Add(records.Skip(i).Take(size).ToArray()); }
                // Outputs are stored by batch index, so the file keeps input order whichever
                // thread finishes first.
                Record[][] outputs = new Record[batches.Count][];
                // next starts at -1 so the first Interlocked.Increment yields batch 0, and each
                // batch is claimed by exactly one thread.
                int next = -1, sent = 0, done = 0;
                double waited = 0;

                Thread[] workers = Enumerable.Range(0, threadCount).Select(t => new Thread(() =>
                {
                    IWS so = null;
                    // Each thread gets its own service object, built on the UI thread from the
                    // current license, options and output columns.
                    onUiThread(() => so = createServiceObject());
                    int b;
                    // cancelled is checked before claiming a batch, so a request already in flight
                    // still finishes.
                    while (!cancelled && (b = Interlocked.Increment(ref next)) < batches.Count)
                    {
                        double seconds = so.SendToService(batches[b]);
                        if (so.ErrorStatus)
                        {
                            // A failed request cancels the run for all threads; the others stop
                            // after their current batch.
                            cancelProcess();
                            Program.AppendStatusText("Request failed: " + so.StatusMessage, true);
                            logError(so.StatusMessage, "");
                            return;
                        }
                        // The lock serializes every update of the shared counters, the job and the
                        // check.
                        lock (check)
                        {
                            waited += seconds;
                            sent += batches[b].Length;
                            check.EnsureTransmissionResults(so.StatusMessage);
                            job.UpdateCounts(so.OutputBatch, "Results", null, so.OneToOne);
                            foreach (Record r in so.OutputBatch.outputRecords)
                            {
                                string value;
                                if (r.fieldAndData.TryGetValue("MD_DeliverabilityConfidenceScore", out value) && value != "") { job.ExtraData["DCS"].Add(value); }
                                if (r.fieldAndData.TryGetValue("MD_AddressTypeCode", out value) && value != "") { job.ExtraData["AddressType"].Add(value); }
                            }
                            outputs[b] = so.OutputBatch.outputRecords;
                            check.EnsureResultCodes(job, sent);
                            done++;
                            // Completed batches, not records, drive the bar: 3 of 8 batches done
                            // gives 37.
                            int percent = done * 100 / batches.Count;
                            onUiThread(() => progressBar.Value = percent);
                        }
                    }
                })).ToArray();
                foreach (Thread w in workers) { w.Start(); }
                // All workers start before any join, and this thread waits until each one has
                // ended.
                foreach (Thread w in workers) { w.Join(); }

                if (check.GetAlert("Process Halted"))
                {
                    check.SendMessageToStatusBox("Process Halted");
                    logError(check.GetMessage("Process Halted"), "");
                }
                if (cancelled)
                {
                    // A cancelled run writes no output file, statistics or report; the finally
                    // block still resets the buttons.
                    flushMidProcessMessages();
                    return;
                }

                // C:\in\data.csv becomes data_Output.csv in the job folder.
                string outputFile = Path.Combine(jobFolder, Path.GetFileNameWithoutExtension(inputFile) + "_Output" + Path.GetExtension(inputFile));
                Directory.CreateDirectory(jobFolder);
                int outputCount = 0;
                // Written as UTF-8 without a byte order mark, with the input's delimiter and the
                // library's default quoting.
                using (StreamWriter writer = new StreamWriter(outputFile, false, new UTF8Encoding(false)))
                using (CsvWriter csv = new CsvWriter(writer, new CsvConfiguration(CultureInfo.InvariantCulture) { Delimiter = delimiter }))
                {
                    // Header order is the input header, then each output column with the MD_
                    // prefix.
                    foreach (string field in header.Concat(outputColumns.Select(c => "MD_" + c))) { csv.WriteField(field); }
                    csv.NextRecord();
                    for (int b = 0; b < batches.Count; b++)
                    {
                        // One-to-one services answer record by record; the others answer for the
                        // batch's one record, or not at all.
                        Record[] answer = outputs[b].Length > 0 ? outputs[b] : settings.OneToOne ? new Record[0] : new[] { new Record() };
                        for (int j = 0; j < answer.Length; j++)
                        {
                            // One-to-one services pair answer j with input j; otherwise every
                            // answer row repeats the batch's first input record.
                            Record input = batches[b][settings.OneToOne ? j : 0];
                            foreach (string field in header) { csv.WriteField(input.fieldAndData[field]); }
                            foreach (string column in outputColumns)
                            {
                                string value;
                                csv.WriteField(answer[j].fieldAndData.TryGetValue("MD_" + column, out value) ? value : "");
                            }
                            csv.NextRecord();
                        }
                        // Counts records the service returned, so a padded empty answer adds no
                        // output count.
                        outputCount += outputs[b].Length;
                    }
                }
                check.outputRecordCount = outputCount;
                // Compares the counts set above and before.
                check.EnsureMatchingRecordCounts();
                if (check.GetAlert("Record Count Mismatch")) { check.SendMessageToStatusBox("Record Count Mismatch"); }

                // The hash mixes the input path with this run's timestamp.
                job.HashID = Job.GetHashString(inputFile + timestamp);
                job.TotalRecords = check.inputRecordCount.ToString();
                job.FileName = Path.GetFileName(inputFile);
                job.Endpoint = settings.Endpoint;
                job.POCBVersion = _version;
                job.MachineName = Environment.MachineName;
                job.ProcessorName = Environment.UserName;
                job.ThreadCount = threadCount.ToString();
                // waited sums the seconds of every request across threads, so with several threads
                // it can exceed the elapsed time.
                job.TimeWaited = waited.ToString("0.###");
                onUiThread(() =>
                {
                    job.ClientName = clientTextBox.Text;
                    job.LicenseString = licenseTextBox.Text;
                    job.setServiceOptions(options());
                });
                job.setTimeElapsed(watch.ElapsedMilliseconds);
                job.UpdateCustomCounts();
                job.writeToDataLog();
                string report = ReportGenerator.GenerateReport(job, jobFolder);

                flushMidProcessMessages();
                Program.AppendStatusText("Output file: " + outputFile, true);
                Program.AppendStatusText("Report: " + report, true);
                Program.AppendStatusText("Done: " + check.inputRecordCount + " records in " + job.TimeElapsed + " s.", true);
            }
            catch (Exception ex)
            {
                Program.AppendStatusText("Error: " + ex.Message, true);
                logError(ex.Message, ex.StackTrace);
            }
            finally
            {
                setBusy(false);
            }
        }

        private void flushMidProcessMessages()
        {
            // Distinct prints a repeated message once.
            foreach (string message in MidProcessMessages.Distinct()) { Program.AppendStatusText(message, true); }
            MidProcessMessages.Clear();
        }

        /// <summary>Fills the run's error log entry and adds it to DataAgg\ErrorLogs_Stats.json.</summary>
        private void logError(string error, string stacktrace)
        {
            lock (errorLogger)
            {
                ErrorLog log = Program.errorLog;
                log.Error = error;
                log.Stacktrace = stacktrace;
                // serviceObject and job may still be null when a failure comes before the first
                // check or run.
                log.ServiceName = serviceObject?.GetType().Name;
                log.Endpoint = serviceObject?.Endpoint;
                log.HashID = job?.HashID;
                log.OutputRecordCount = check.outputRecordCount;
                // Lists the service field names the file mapped, not the header names.
                log.ColumnsSent = string.Join(",", inputAliases.Keys);
                onUiThread(() =>
                {
                    log.Threadcount = (int)threadsNumericUpDown.Value;
                    log.Options = JsonConvert.SerializeObject(options());
                    log.ColumnsReceived = string.Join(",", outputColumnsCheckedListBox.CheckedItems.Cast<string>());
                });
                errorLogger.AddErrorLog(log);
                // A fresh entry makes sure the next error starts empty.
                Program.errorLog = new ErrorLog();
            }
        }

        /// <summary>Fills the service, threads, options, output columns and checks from a service save.</summary>
        public void loadSavedService(string path)
        {
            JObject save = JObject.Parse(File.ReadAllText(path));
            // Changing the selection fires SelectedIndexChanged, which resets output columns and
            // options to the config defaults, so the saved values must be applied after this line.
            serviceComboBox.SelectedItem = (string)save["service"];
            threadsNumericUpDown.Value = decimal.Parse((string)save["threadcount"]);
            optionsTextBox.Lines = save["options"].ToObject<Dictionary<string, string>>().Select(o => o.Key + ":" + o.Value).ToArray();
            List<string> columns = save["outputColumns"].ToObject<List<string>>();
            for (int i = 0; i < outputColumnsCheckedListBox.Items.Count; i++)
            {
                // Only columns in the current list can be checked; saved names missing from it are
                // ignored.
                outputColumnsCheckedListBox.SetItemChecked(i, columns.Contains((string)outputColumnsCheckedListBox.Items[i]));
            }
            if (save["checks"] != null)
            {
                // A save without a checks entry leaves the current check settings unchanged.
                check.SetFromLightConfig(save["checks"].ToObject<Dictionary<string, bool>>());
            }
        }

        /// <summary>Fills the input file, its columns and the job folder from a file save.</summary>
        public void loadSavedFile(string path)
        {
            JObject save = JObject.Parse(File.ReadAllText(path));
            // Setting the path fires TextChanged, which fills the columns by detection; the call
            // below then replaces that with the saved selection.
            inputFileTextBox.Text = (string)save["inFile"];
            jobFolderTextBox.Text = (string)save["jobFolder"];
            fillInputColumns(save["inputColumns"].ToObject<List<string>>());
        }
    }
}
