/*
 * Collects statistics for one processing job and appends them as a single entry in a per-service
 * JSON log file. UpdateCounts takes each processed Batch. For every input/output record pair it
 * calls CountDeltas, which uses Compare to judge how each mapped field changed, then folds those
 * standardized counts into Deltas and tallies result codes into Results and GroupResults.
 * UpdateCustomCounts adds chart-derived counts to Results, and writeToDataLog serializes the job's
 * metadata and all three tallies into the log's JSON array. UpdateCounts updates each tally under
 * its own lock, and pickDataLog must run before writeToDataLog so that ServiceName and dataLogs
 * are set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using ListwarePlus.Framework;
using ListwarePlus.Reporting;

namespace ListwarePlus.DataAggregation
{
    /// <summary>
    /// Holds the metadata and running tallies of one job. The public dictionaries are filled across
    /// many UpdateCounts calls and read back when the entry is written.
    /// </summary>
    public class Job
    {
        /// <summary>
        /// Count per individual result code, filled by splitting each record's combined result
        /// string. Chart keys that contain a dash are added later by UpdateCustomCounts.
        /// </summary>
        public SortedDictionary<string, int> Results = new SortedDictionary<string, int>();
        /// <summary>
        /// Count per whole combined result string, meaning the result codes followed by every delta
        /// key with a nonzero count. This gives one bucket per distinct combination.
        /// </summary>
        public SortedDictionary<string, int> GroupResults = new SortedDictionary<string, int>();
        public Dictionary<string, List<string>> ExtraData = new Dictionary<string, List<string>>();
        /// <summary>
        /// Running sums of the standardized "area-suffix" keys that CountDeltas returns,
        /// accumulated over every record pair seen.
        /// </summary>
        public SortedDictionary<string,int> Deltas = new SortedDictionary<string, int>();
        public string WSVersion;
        public string POCBVersion;
        public string dataLogs;
        public bool isNewFile = true;
        /// <summary>
        /// Identifies this job in the log; writeToDataLog compares it against the HashID of every
        /// existing entry.
        /// </summary>
        public string HashID;
        public bool SourcedFromRun = false;
        /// <summary>
        /// Incremented atomically, and only in the one-to-one branch of UpdateCounts, so
        /// cross-product batches leave it unchanged.
        /// </summary>
        public int RecordsReceived = 0;
        private HashSet<string> usedIDs = new HashSet<string>(); 
        public string ServiceName {get; set;}
        public string LicenseString {get; set;}
        public string IdentNum {get; set;}
        public Dictionary<string,string> Options{get; set;}  
        public string TimeStarted{get; set;}
        public string TotalRecords{get; set;}
        public string TimeElapsed{get; set;}
        public string TimeWaited{get; set;}
        public string Endpoint{get; set;}
        public string ClientIdent{get; set;}
        public string ClientName{get; set;}
        public string FileName { get; set; }
        public string ProcessorName { get; set; }
        public string ThreadCount { get; set; }
        public string MachineName { get; set; }


        /// <summary>
        /// Builds the stats path as directory + "\\" + service + "_Stats.json" and delegates to the
        /// overload.
        /// </summary>
        public static void EnsureDataAggFileExists(string directoryPath, string service)
        {
            EnsureDataAggFileExists(directoryPath + "\\" + service + "_Stats.json");
        }

        /// <summary>
        /// Creates the file only if it is absent, seeding it with an empty JSON array so that later
        /// deserialization yields a list that entries can be appended to.
        /// </summary>
        public static void EnsureDataAggFileExists(string fullPath)
        {
            if (!File.Exists(fullPath))
            {
                // Create returns an open stream. Closing it first frees the file for the
                // StreamWriter that follows.
                File.Create(fullPath).Close();
                using (StreamWriter sw = new StreamWriter(fullPath))
                {
                    sw.Write("[\r\n]");
                }
            }
        }

        /// <summary>
        /// Returns the SHA-256 of the UTF-8 bytes as uppercase hex, two characters per byte, so the
        /// result is always 64 characters long.
        /// </summary>
        public static String GetHashString(string inputString)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in GetHash(inputString))
                sb.Append(b.ToString("X2"));

            return sb.ToString();
        }

        private static byte[] GetHash(string inputString)
        {
            using (HashAlgorithm algorithm = SHA256.Create())
                return algorithm.ComputeHash(Encoding.UTF8.GetBytes(inputString));
        }

        public override string ToString()
        {
            return ServiceName + " Job Object{" + HashID + "}";
        }

        /// <summary>
        /// Converts milliseconds to seconds as text, so 1500 becomes "1.5" and 2000 becomes "2".
        /// </summary>
        public void setTimeElapsed(long timeInMS)
        {
            TimeElapsed = (timeInMS / 1000.0).ToString();
        }

        public void setServiceOptions(Dictionary<string,string> serviceOptions)
        {
            Options = serviceOptions;
        }

        /// <summary>
        /// Sets the service name and looks up its log path in the shared configs; writeToDataLog
        /// depends on both values.
        /// </summary>
        public void pickDataLog(string serviceName)
        {
            this.ServiceName = serviceName;
            this.dataLogs = MainForm.wsConfigs[serviceName].DataAggPath;
        }

        /// <summary>
        /// Returns counts keyed "StandardName-Stat" for one input/output record pair. Each mapped
        /// output header is scored as present or missing in the input, counted toward a total if it
        /// has data on either side, and judged appended or updated by Compare. Only headers that
        /// AutoDetectInputs.Standardize recognises survive into the result.
        /// </summary>
        public Dictionary<string, int> CountDeltas(Record inputRec, Record outputRec, HashSet<Tuple<string,string>> map)
        {
            Dictionary<string, int> appendedDeltas = new Dictionary<string, int>();
            Dictionary<string, int> updatedDeltas = new Dictionary<string, int>();
            Dictionary<string, int> presentDeltas = new Dictionary<string, int>();
            Dictionary<string, int> missingDeltas = new Dictionary<string, int>();
            Dictionary<string, int> totalDeltas = new Dictionary<string, int>();

            // Seeds one zero counter per distinct output header. The four copies below therefore
            // share the same keys, so the += operations never hit a missing key.
            foreach (Tuple<string, string> pair in map) {
                if (!totalDeltas.ContainsKey(pair.Item2)) {
                    totalDeltas.Add(pair.Item2, 0);
                }
            }
            appendedDeltas = new Dictionary<string, int>(totalDeltas);
            updatedDeltas = new Dictionary<string, int>(totalDeltas);
            presentDeltas = new Dictionary<string, int>(totalDeltas);
            missingDeltas = new Dictionary<string, int>(totalDeltas);

            foreach (Tuple<string, string> pair in map) {
                string beforeHeader;
                // Reference equality: only the shared default map has input names that are
                // translated through inputAliases; any other map supplies the input header
                // directly.
                if (map == MainForm.beforeAfterMap) {
                    beforeHeader = (pair.Item1 == "" ? "" : MainForm.inputAliases[pair.Item1]);
                } else {
                    beforeHeader = (pair.Item1 == "" ? "" : pair.Item1);
                }
                string afterHeader = pair.Item2;


                // A pair counts as present when its input header is named, exists in the record
                // and is not blank. Each present pair adds to both present and total.
                if (beforeHeader != "" && inputRec.fieldAndData.ContainsKey(beforeHeader) && inputRec.fieldAndData[beforeHeader].Trim() != "")
                {
                    presentDeltas[afterHeader] += 1;
                    totalDeltas[afterHeader] += 1;
                }
                else {
                    // Otherwise the pair is missing. It still adds to total if the output side has
                    // a nonblank value, so total means "has data before or after".
                    missingDeltas[afterHeader] += 1;
                    if (afterHeader != "" && outputRec.fieldAndData.ContainsKey(afterHeader) && outputRec.fieldAndData[afterHeader].Trim() != "") {
                        totalDeltas[afterHeader] += 1;
                    }
                }

                // When both sides exist, the output header is passed to Compare so that
                // postal-code rules can apply. NoChange skips straight to the next pair, and the
                // trailing continue keeps the output-only branch below from running for this pair.
                if (inputRec.fieldAndData.ContainsKey(beforeHeader) && outputRec.fieldAndData.ContainsKey(afterHeader))
                {
                    string beforeField = inputRec.fieldAndData[beforeHeader];
                    string afterField = outputRec.fieldAndData[afterHeader];
                    switch (Compare(beforeField, afterField, outputRec, afterHeader))
                    {
                        case Outcome.Appended:
                            appendedDeltas[afterHeader] += 1;
                            break;
                        case Outcome.NoChange:
                            continue;
                        case Outcome.Updated:
                            updatedDeltas[afterHeader] += 1;
                            break;
                    }
                    continue;
                }

                // The output field exists but the input has no matching field, so the input is
                // treated as empty. Compare then returns Appended for a nonblank output and
                // NoChange for a blank one.
                if (outputRec.fieldAndData.ContainsKey(afterHeader))
                {
                    string beforeField = "";
                    string afterField = outputRec.fieldAndData[afterHeader];
                    switch (Compare(beforeField, afterField, outputRec))
                    {
                        case Outcome.Appended:
                            appendedDeltas[afterHeader] += 1;
                            break;
                        case Outcome.NoChange:
                            continue;
                    }
                }
            }
            // Suffixes line up by index with statPools below: U = updated, A = appended, P =
            // present, NP = missing, T = total. Reordering either list mislabels every count.
            List<string> stats = new List<string>() { "U", "A", "P", "NP", "T"};
            List<Dictionary<string, int>> statPools = new List<Dictionary<string, int>>();
            statPools.Add(updatedDeltas);
            statPools.Add(appendedDeltas);
            statPools.Add(presentDeltas);
            statPools.Add(missingDeltas);
            statPools.Add(totalDeltas);
            int statPoolCounter = -1;
            Dictionary<string, int> standardDeltas = new Dictionary<string, int>();
            foreach (Dictionary<string, int> d in statPools)
            {
                statPoolCounter++;
                foreach (KeyValuePair<string, int> k in d)
                {
                    // Strips every "MD_" and lowercases the key before the lookup, so
                    // "MD_PostalCode" is looked up as "postalcode". Headers not in the table are
                    // dropped, and zero counts are still emitted for those that are.
                    if (AutoDetectInputs.Standardize.ContainsKey(k.Key.Replace("MD_", "").ToLower())) {
                        string standardAreaName = AutoDetectInputs.Standardize[k.Key.Replace("MD_", "").ToLower()];
                        // Several output headers may standardize to the same name, so their counts
                        // for the same stat are summed under one key.
                        if (standardDeltas.ContainsKey(standardAreaName + "-" + stats[statPoolCounter]))
                        {
                            standardDeltas[standardAreaName + "-" + stats[statPoolCounter]] += k.Value;
                        }
                        else
                        {
                            standardDeltas.Add(standardAreaName + "-" + stats[statPoolCounter], k.Value);
                        }
                    }
                }
            }

            return standardDeltas;
        }

        public enum Outcome
        {
            Updated,
            Appended,
            NoChange
        }

        /// <summary>
        /// Classifies a field change after trimming both values. Empty to nonempty is Appended.
        /// Other case-insensitive differences are Updated, and anything else is NoChange. Postal
        /// codes get prefix rules instead.
        /// </summary>
        public Outcome Compare(string left, string right, Record outputRec, string afterHeader = "")
        {
            left = left.Trim();
            right = right.Trim();
            if (left == "" && right != "") {
                return Outcome.Appended;
            } else if (afterHeader.ToLower() == "MD_PostalCode".ToLower()) {
                // For postal codes, a value that is not a case-insensitive prefix of the other,
                // compared in either direction, is always an update. So "12345" against "54321"
                // returns Updated here.
                if (right.Length >= left.Length && !right.ToLower().StartsWith(left.ToLower())) {
                    return Outcome.Updated;
                } else if (left.Length >= right.Length && !left.ToLower().StartsWith(right.ToLower())) {
                    return Outcome.Updated;
                }
                // This point is reached only when one postal value is a prefix of the other.
                // Values that differ only in punctuation or spacing, equal once reduced to letters
                // and digits, are NoChange.
                if (left.ToLower() != right.ToLower()) 
                { 
                    // Special cases for postal codes
                    // 12345-6789 => 123456789
                    string country = "";
                    string postalRight = new string(right.Where(char.IsLetterOrDigit).ToArray());
                    string postalLeft = new string(left.Where(char.IsLetterOrDigit).ToArray());
                    if (postalLeft == postalRight) {
                        return Outcome.NoChange;
                    }
                    // The five-digit rule below applies only to GlobalAddress or Personator output
                    // carrying a country field. Both inner branches return NoChange, so only
                    // whether that field exists decides the outcome.
                    if ((ServiceName == "GlobalAddress" && outputRec.fieldAndData.TryGetValue("MD_CountryISO3166_1_Alpha2", out country)
                        || (ServiceName == "Personator" && outputRec.fieldAndData.TryGetValue("MD_CountryCode", out country)
                    ))) {
                        // A five-digit input extended by the output counts as unchanged: "12345"
                        // to "12345-6789" reduces to "12345" and "123456789", and the second
                        // starts with the first.
                        if (postalLeft.Length == 5 && postalRight.StartsWith(postalLeft)) {
                                if (country == "US") {
                                return Outcome.NoChange;
                                } else {
                                    return Outcome.NoChange;
                                }
                            }
                    }
                    return Outcome.Updated;
                } else {
                    return Outcome.NoChange;
                }
            }
            else if (left.ToLower() != right.ToLower())
            {
                return Outcome.Updated;
            }
            else
            {
                return Outcome.NoChange;
            }
        }

        /// <summary>
        /// Folds a batch into the job's tallies. A null map falls back to the shared default map,
        /// which also turns on alias translation in CountDeltas. Calls may run concurrently, so
        /// each shared dictionary is locked while it is changed.
        /// </summary>
        public void UpdateCounts(Batch newBatch, string resultLabel, HashSet<Tuple<string, string>> map = null, bool isOneToOne = false)
        {
            if (map == null) {
                map = MainForm.beforeAfterMap;
            }
            // One-to-one pairs input i with output i and iterates the output count, so there must
            // be at least as many input records as output records. Otherwise every input is paired
            // with every output.
            if (isOneToOne)
            {
                for (int i = 0; i < newBatch.outputRecords.Count(); i++)
                {
                    Interlocked.Increment(ref RecordsReceived);
                    Record inputRec = newBatch.inputRecords[i];
                    Record outputRec = newBatch.outputRecords[i];

                    string resultStr;
                    // Reads the result field named after the label and falls back to "MD_Results".
                    // If neither field exists, KeyNotFoundException escapes to the caller.
                    try
                    {
                        resultStr = outputRec.fieldAndData["MD_" + resultLabel];
                    }
                    catch (KeyNotFoundException)
                    {
                        resultStr = outputRec.fieldAndData["MD_Results"];
                    }

                    // The Deltas lock spans both the merge and the suffix building, so each
                    // record's deltas reach the shared totals as one unit.
                    lock (Deltas)
                    {
                        Dictionary<string, int> deltas = CountDeltas(inputRec, outputRec, map);
                        foreach (KeyValuePair<string, int> kv in deltas)
                        {
                            if (this.Deltas.ContainsKey(kv.Key))
                            {
                                this.Deltas[kv.Key] += kv.Value;
                            }
                            else
                            {
                                this.Deltas[kv.Key] = kv.Value;
                            }
                        }
                        // Appends, in sorted key order, each delta key with a nonzero count, so
                        // equal combinations produce identical strings. For example, "R1,R2" with
                        // one appended area becomes "R1,R2,X-A".
                        foreach (KeyValuePair<string, int> kv in deltas.OrderBy(x => x.Key))
                        {
                            if (kv.Value > 0)
                            {
                                resultStr += "," + kv.Key;
                            }
                        }


                    }

                    lock (GroupResults)
                    {
                        if (GroupResults.ContainsKey(resultStr))
                        {
                            GroupResults[resultStr] += 1;
                        }
                        else
                        {
                            GroupResults[resultStr] = 1;

                        }
                    }

                    lock (Results)
                    {
                        // Splits the combined string back apart and counts only tokens without a
                        // dash, which excludes the delta keys. "R1,R2,X-A" therefore adds one each
                        // to R1 and R2. An empty result with no deltas counts once under the empty
                        // key.
                        string[] resultStrings = resultStr.Split(',');
                        foreach (string individualResult in resultStrings)
                        {
                            if (!individualResult.Contains('-'))
                            {

                                string formattedResult = individualResult.Trim();
                                if (Results.ContainsKey(formattedResult))
                                {
                                    Results[formattedResult] += 1;
                                }
                                else
                                {
                                    Results[formattedResult] = 1;

                                }
                            }
                        }
                    }
                }
            } else {
                // Cross-product mode: every output is compared against every input, so a batch of
                // 3 inputs and 4 outputs contributes 12 counts, and RecordsReceived is not
                // touched.
                for (int i = 0; i < newBatch.inputRecords.Count(); i++)
                {
                    Record inputRec = newBatch.inputRecords[i];
                    for (int j = 0; j < newBatch.outputRecords.Count(); j++)
                    {
                        Record outputRec = newBatch.outputRecords[j];

                        string resultStr;
                        try
                        {
                            // Same fallback as the one-to-one branch: "MD_Results" is used when
                            // the labelled field is absent.
                            resultStr = outputRec.fieldAndData["MD_" + resultLabel];
                        }
                        catch (KeyNotFoundException)
                        {
                            resultStr = outputRec.fieldAndData["MD_Results"];
                        }

                        lock (Deltas)
                        {
                            Dictionary<string, int> deltas = CountDeltas(inputRec, outputRec, map);
                            foreach (KeyValuePair<string, int> kv in deltas)
                            {
                                if (this.Deltas.ContainsKey(kv.Key))
                                {
                                    this.Deltas[kv.Key] += kv.Value;
                                }
                                else
                                {
                                    this.Deltas[kv.Key] = kv.Value;
                                }
                            }
                            // Builds the same sorted suffix of nonzero delta keys as the
                            // one-to-one branch, so group keys from both modes look alike.
                            foreach (KeyValuePair<string, int> kv in deltas.OrderBy(x => x.Key))
                            {
                                if (kv.Value > 0)
                                {
                                    resultStr += "," + kv.Key;
                                }
                            }


                        }

                        lock (GroupResults)
                        {
                            if (GroupResults.ContainsKey(resultStr))
                            {
                                GroupResults[resultStr] += 1;
                            }
                            else
                            {
                                GroupResults[resultStr] = 1;

                            }
                        }

                        // As in the one-to-one branch, tokens containing a dash are left out of
                        // the per-code counts.
                        lock (Results)
                        {
                            string[] resultStrings = resultStr.Split(',');
                            foreach (string individualResult in resultStrings)
                            {
                                if (!individualResult.Contains('-'))
                                {

                                    string formattedResult = individualResult.Trim();
                                    if (Results.ContainsKey(formattedResult))
                                    {
                                        Results[formattedResult] += 1;
                                    }
                                    else
                                    {
                                        Results[formattedResult] = 1;

                                    }
                                }
                            }
                        }
                    }
                }
            }
            
        }

        /// <summary>
        /// For every enabled chart filter whose service list includes this job's service, creates
        /// the chart type registered for that key, passing this job and the key, and runs
        /// Calculate. New dashed keys from its Source are then added to Results. No lock is taken
        /// here.
        /// </summary>
        public void UpdateCustomCounts() {
            var chartFilters = ReportGenerator.GetFilters();
            foreach (string k in chartFilters.Keys) {
                if (chartFilters[k].Item3) {
                    if (chartFilters[k].Item2.Contains(this.ServiceName)) {
                        SmartChart sc = (SmartChart)Activator.CreateInstance(SmartChart.ChartMap[k], new object[] { this, k });
                        sc.Calculate();
                        foreach (KeyValuePair<string, int> kv in sc.Source) {
                            // Keys already in Results or Deltas are skipped, including keys added
                            // by an earlier chart in this loop, so the first chart to produce a
                            // key sets its value. Keys without a dash are ignored.
                            if (!this.Results.ContainsKey(kv.Key) && !this.Deltas.ContainsKey(kv.Key) && kv.Key.Contains('-'))
                            {
                                if (Results.ContainsKey(kv.Key))
                                {
                                    Results[kv.Key] += kv.Value;
                                }
                                else
                                {
                                    Results.Add(kv.Key, kv.Value);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends this job as one entry to the JSON array in dataLogs and rewrites the whole file.
        /// The stats file for ServiceName is created next to dataLogs first.
        /// </summary>
        public void writeToDataLog()
        {
            JObject newObject = new JObject();
            EnsureDataAggFileExists(Path.GetDirectoryName(dataLogs), ServiceName);
            string results_old = File.ReadAllText(dataLogs);
            try {
                // Expects a JSON array, such as the "[\r\n]" seed written by
                // EnsureDataAggFileExists, so that the Add below works on the deserialized value.
                dynamic existingEntries = JsonConvert.DeserializeObject(results_old);
                // isNewFile ends up false if any existing entry has the same HashID. The new entry
                // is appended either way.
                isNewFile = true;
                foreach (var o in existingEntries) { 
                    if (o["HashID"] != null) {
                        if (o["HashID"] == this.HashID) {
                            isNewFile = false;
                        }
                    }
                }

                newObject["HashID"] = HashID;
                newObject["SourcedFromRun"] = SourcedFromRun;
                newObject["ServiceName"] = ServiceName;
                newObject["Endpoint"] = Endpoint;
                newObject["WSVersion"] = WSVersion;
                newObject["POCBVersion"] = POCBVersion;
                newObject["MachineName"] = MachineName;
                newObject["TimeStarted"] = TimeStarted;
                newObject["TimeElapsed"] = TimeElapsed;
                newObject["TimeWaited"] = TimeWaited;
                newObject["ThreadCount"] = ThreadCount;
                newObject["TotalRecords"] = TotalRecords;
                // Null Options is written as an explicit JSON null rather than omitted, so every
                // entry has the same set of fields.
                if (Options != null)
                {
                    newObject["Options"] = JObject.FromObject(Options);
                }
                else
                {
                    newObject["Options"] = null;
                }
                newObject["ClientName"] = ClientName;
                newObject["ProcessorName"] = ProcessorName;
                newObject["FileName"] = FileName;
                newObject["Results"] = JObject.FromObject(Results);
                newObject["GroupResults"] = JObject.FromObject(GroupResults);
                newObject["Deltas"] = JObject.FromObject(Deltas);

                existingEntries.Add(newObject);
                string done = JsonConvert.SerializeObject(existingEntries, Formatting.Indented);
                // The whole file is rewritten with the new array, not appended to, so a reader
                // sees either the old content or the new.
                File.WriteAllText(dataLogs, done);
            }
            catch (IOException)
            {
                // An IOException while writing, such as another process holding the file, asks the
                // user to retry. Retry re-enters this method, which rereads the file and rebuilds
                // the entry from scratch.
                if (MessageBox.Show("Please wait a few seconds, then click Retry. If it continues to fail, you can cancel. This should not affect the processed records.", "Failed to save metadata", MessageBoxButtons.RetryCancel) == DialogResult.Retry)
                {
                    writeToDataLog();
                }
                else
                {
                    // On cancel, the entry is kept in an "Unlogged" folder relative to the working
                    // directory, in the first free name: unsaved.txt, then unsaved1.txt,
                    // unsaved2.txt and so on.
                    Directory.CreateDirectory("Unlogged");
                    string path = "Unlogged\\unsaved";
                    int i = 0;
                    // With unsaved.txt and unsaved1.txt already present, the loop stops at i = 2
                    // and the entry goes to unsaved2.txt.
                    while (File.Exists(path + (i == 0 ? "" : i.ToString()) + ".txt"))
                    {
                        i += 1;
                    }
                    File.WriteAllText(path + (i == 0 ? "" : i.ToString()) + ".txt", JsonConvert.SerializeObject(newObject, Formatting.Indented));
                }
            }
        }
    }



}
