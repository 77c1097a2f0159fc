/*
 * Records failures in a JSON array file whose path comes from the "ErrorLogs" entry of
 * MainForm.wsConfigs. ErrorLog holds one failure's details; its constructor fills in the version,
 * timestamp and machine name. ErrorLogger keeps every loaded entry in memory, gives each new entry
 * the next ID, and rewrites the whole file on each add. InitializeLogger must run before
 * AddErrorLog, because it sets the path, reads or creates the file, and then creates the static
 * lock that serializes adds across threads. A failed write is shown in a message box instead of
 * being thrown.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ListwarePlus.Checks
{
    /// <summary>
    /// One failure's details. SanityCheck fills InputRecordCount and Encoding on Program.errorLog,
    /// and AddErrorLog assigns ErrorLogID when the entry is stored.
    /// </summary>
    public class ErrorLog
    {
        public string WSVersion { get; set; }
        public string POCBVersion { get; set; }
        public string Endpoint { get; set; }
        public string Timestamp { get; set; }
        public string HashID { get; set; }
        /// <summary>
        /// Stays 0 until AddErrorLog sets it to the last stored entry's ID plus one.
        /// </summary>
        public int ErrorLogID { get; set; }
        public string MachineName { get; set; }
        public string ServiceName { get; set; }
        public int Threadcount { get; set; }
        public string Error { get; set; }
        public string Stacktrace { get; set; }
        public string Encoding { get; set; }
        public string Options { get; set; }
        public int InputRecordCount { get; set; }
        public int OutputRecordCount { get; set; }
        public string ColumnsSent { get; set; }
        public string ColumnsReceived { get; set; }

        /// <summary>Instantiates ErrorLog with current PoCB Version, Timestamp, and MachineName</summary>
        public ErrorLog()
        {
            POCBVersion = MainForm._version;
            Timestamp = DateTime.Now.ToString(DateTime.Now.ToString("MM-dd HH-mm-ss.ff"));
            MachineName = System.Environment.MachineName;
        }

        public override string ToString()
        {
            // For example, an entry stored with ID 7 prints as "Error Log: 7".
            return $"Error Log: {ErrorLogID}";
        }

        /// <summary>
        /// Builds a JSON object with one property per public property, each named as the property
        /// itself; the int values stay JSON numbers.
        /// </summary>
        public JObject ToObject()
        {
            return new JObject() { ["WSVersion"] = this.WSVersion,
                                   ["POCBVersion"] = this.POCBVersion,
                                   ["Endpoint"] = this.Endpoint,
                                   ["Timestamp"] = this.Timestamp,
                                   ["HashID"] = this.HashID,
                                   ["ErrorLogID"] = this.ErrorLogID,
                                   ["MachineName"] = this.MachineName,
                                   ["ServiceName"] = this.ServiceName,
                                   ["Threadcount"] = this.Threadcount,
                                   ["Error"] = this.Error,
                                   ["Stacktrace"] = this.Stacktrace,
                                   ["Encoding"] = this.Encoding,
                                   ["Options"] = this.Options,
                                   ["InputRecordCount"] = this.InputRecordCount,
                                   ["OutputRecordCount"] = this.OutputRecordCount,
                                   ["ColumnsSent"] = this.ColumnsSent,
                                   ["ColumnsReceived"] = this.ColumnsReceived
                                 };
        }
    }

    public class ErrorLogger
    {
        /// <summary>
        /// Holds every loaded or added entry. AddErrorLog serializes this whole list, so after a
        /// successful write the file matches it.
        /// </summary>
        private List<ErrorLog> logs = new List<ErrorLog>();
        private string errorLogsPath;
        /// <summary>
        /// Static, so all ErrorLogger instances share it. Each InitializeLogger call replaces it,
        /// and it is null until the first call.
        /// </summary>
        static ReaderWriterLock loggerLock;

        public ErrorLogger() { }

        /// <summary>
        /// Call this once before AddErrorLog, which depends on both the path and the lock set here.
        /// </summary>
        public void InitializeLogger()
        {
            LoadErrorConfig();
            loggerLock = new ReaderWriterLock();
        }

        /// <summary>Load the error log file, creating it if it does not exist</summary>
        public void LoadErrorConfig()
        {
            errorLogsPath = MainForm.wsConfigs["ErrorLogs"].DataAggPath;
            if (File.Exists(errorLogsPath))
            {
                // An existing file replaces the in-memory list; the "[\r\n]" written for a new
                // file deserializes to an empty list.
                string raw = File.ReadAllText(errorLogsPath, Encoding.UTF8);                
                logs = JsonConvert.DeserializeObject<List<ErrorLog>>(raw);
            }
            else
            {
                // File.Create's stream is closed at once so the StreamWriter can open the same
                // path. Writing an empty JSON array means the next load parses to an empty list.
                File.Create(errorLogsPath).Close();
                using (StreamWriter errorLogs = new StreamWriter(errorLogsPath))
                {
                    errorLogs.Write("[\r\n]");
                }
            }
        }

        /// <summary>Log the error</summary>
        public void AddErrorLog(ErrorLog err)
        {
            
            string AppDataPath = Path.GetDirectoryName(errorLogsPath);
            

            try
            {
                // check for new file
                DataAggregation.Job.EnsureDataAggFileExists(AppDataPath, "ErrorLogs"); 

                // The timeout is int.MaxValue milliseconds, about 24.8 days, so in practice the
                // call waits until the lock is free.
                loggerLock.AcquireWriterLock(int.MaxValue);

                // The ID is the last entry's ID plus one, not the count plus one; with IDs 1, 2
                // and 5 loaded, the next one is 6. It is read under the writer lock, so two
                // callers at once get different IDs.
                int currentErrorLogID;
                if (logs.Count == 0)
                {
                    currentErrorLogID = 1;
                }
                else
                {
                    currentErrorLogID = logs[logs.Count - 1].ErrorLogID + 1;
                }

                err.ErrorLogID = currentErrorLogID;
                logs.Add(err);
                // The whole list is rewritten, not appended to. If the write throws, err stays in
                // logs with its ID and reaches disk with the next successful add.
                var updatedLogs = JsonConvert.SerializeObject(logs, Formatting.Indented);
                File.WriteAllText(errorLogsPath, updatedLogs);

            }
            catch (Exception Ex)
            {
                  // The failure is shown to the user and not rethrown, so the caller carries on.
                  MessageBox.Show("There was an error and we failed to write to the error log. Please alert devs:\r\n" + Ex, "Failed to save to ErrorLog", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The failure can happen before the lock is taken, and ReleaseWriterLock throws
                // when the lock is not held, so the release is guarded.
                if (loggerLock.IsWriterLockHeld)
                {
                    loggerLock.ReleaseWriterLock();
                }
            }
        }
    }
}
