using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ListwarePlus.Framework
{
    /// <summary>
    /// Specifies whether the HTTP(S) request is of type GET or POST. This is used in setup.
    /// </summary>
    public enum HTTP
    {
        /// <summary>
        /// A GET request; requests data from the specified source.
        /// </summary>
        GET,

        /// <summary>
        /// A POST request; submits data to be processed by the specified source
        /// </summary>
        POST
    }

    /// <summary>
    /// Interface for all WebServices
    /// </summary>
    public interface IWS
    {
        /// <summary>
        /// URL to submit to
        /// </summary>
        string Endpoint { get; set; }

        /// <summary>
        /// Request Type: HTTP GET or POST
        /// </summary>
        HTTP RequestType { get; set; }

        /// <summary>
        /// Options of service
        /// </summary>
        Dictionary<string, string> ServiceOptions { get; set; }

        /// <summary>
        /// Part of options to specify what options can be set for given column segment.
        /// </summary>
        Dictionary<string, List<string>> SettingsList { get; set; }

        /// <summary>
        /// Ordered array of column labels to send
        /// </summary>
        string[] InputColumns { get; set; }

        /// <summary>
        /// Ordered array of column labels to receive
        /// </summary>
        string[] OutputColumns { get; set; }

        /// <summary>
        /// Max records that can be submitted in a single Service Object call.
        /// If 1, sets as "single id service".
        /// If -1, unlimited.
        /// Default = 10
        /// </summary>
        int MaxRecordsPerRequest { get; set; }

        /// <summary>
        /// Sends one batch of records to the service.
        /// </summary>
        double SendToService(Record[] inputRecords);

        Batch OutputBatch { get; set; }

        Dictionary<string, List<string>> GroupDict { get; set; }
        /// <summary>
        /// Holds field names that must be present for a request.
        /// </summary>
        HashSet<string> Mandatory { get; set; }

        bool ErrorStatus { get; set; }
        string StatusMessage { get; set; }

        string UserLicense { get; set; }

        /// <summary>
        /// True when each input record should produce exactly one output record, which the record
        /// count check uses.
        /// </summary>
        bool OneToOne { get; set; }

        /// <summary>
        /// Marks a service that has to receive the whole input, not just batches.
        /// </summary>
        bool NeedsAllRecords { get; set; }

        /// <summary>
        /// These flags mark when the service and the input feed are done, and can be used to tell
        /// when a run has finished.
        /// </summary>
        bool ServiceFinished { get; set; }
        bool InputRecordsFinished { get; set; }
    }

    /// <summary>
    /// Base of all services: the settings come from the service's entry in MainForm.wsConfigs,
    /// keyed by the class name, and one batch at a time goes to Endpoint as JSON.
    /// </summary>
    public abstract class AbstractWS : IWS
    {
        public string Endpoint { get; set; }
        public HTTP RequestType { get; set; }
        public Dictionary<string, string> ServiceOptions { get; set; }
        public Dictionary<string, List<string>> SettingsList { get; set; }
        public string[] InputColumns { get; set; }
        public string[] OutputColumns { get; set; }
        public int MaxRecordsPerRequest { get; set; } = 10;
        public Batch OutputBatch { get; set; }
        public Dictionary<string, List<string>> GroupDict { get; set; }
        public HashSet<string> Mandatory { get; set; }
        public bool ErrorStatus { get; set; }
        public string StatusMessage { get; set; }
        public string UserLicense { get; set; }
        public bool OneToOne { get; set; }
        public bool NeedsAllRecords { get; set; }
        public bool ServiceFinished { get; set; }
        public bool InputRecordsFinished { get; set; }

        protected AbstractWS()
        {
            WSConfig settings = MainForm.wsConfigs[GetType().Name];
            Endpoint = settings.Endpoint;
            RequestType = settings.RequestType;
            MaxRecordsPerRequest = settings.MaxRecordsPerRequest;
            OneToOne = settings.OneToOne;
            InputColumns = settings.InputColumns;
            OutputColumns = settings.OutputColumns;
            ServiceOptions = new Dictionary<string, string>(settings.ServiceOptions);
        }

        /// <summary>
        /// Each record goes with its index in the batch as RecordID and the values of the input
        /// fields that MainForm.inputAliases maps to a header. Returns the seconds waited for the
        /// answer; a failed request sets ErrorStatus and leaves no output records.
        /// </summary>
        public double SendToService(Record[] inputRecords)
        {
            ErrorStatus = false;
            OutputBatch = new Batch { inputRecords = inputRecords, outputRecords = new Record[0] };
            JArray records = new JArray();
            for (int i = 0; i < inputRecords.Length; i++)
            {
                JObject record = new JObject { ["RecordID"] = i.ToString() };
                foreach (string field in InputColumns)
                {
                    string header, value;
                    if (MainForm.inputAliases.TryGetValue(field, out header) && inputRecords[i].fieldAndData.TryGetValue(header, out value))
                    {
                        record[field] = value;
                    }
                }
                records.Add(record);
            }

            Stopwatch watch = Stopwatch.StartNew();
            try
            {
                string response;
                using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    if (RequestType == HTTP.GET)
                    {
                        // A GET carries one record; its fields stand beside the other names.
                        string query = "CustomerID=" + Uri.EscapeDataString(UserLicense ?? "")
                                     + "&Options=" + Uri.EscapeDataString(string.Join(";", ServiceOptions.Select(o => o.Key + ":" + o.Value)))
                                     + "&Columns=" + Uri.EscapeDataString(string.Join(",", OutputColumns));
                        foreach (JProperty field in records.Count > 0 ? ((JObject)records[0]).Properties() : Enumerable.Empty<JProperty>())
                        {
                            query += "&" + field.Name + "=" + Uri.EscapeDataString((string)field.Value);
                        }
                        response = client.DownloadString(Endpoint + "?" + query);
                    }
                    else
                    {
                        JObject body = new JObject
                        {
                            ["CustomerID"] = UserLicense,
                            ["Options"] = JObject.FromObject(ServiceOptions),
                            ["Columns"] = new JArray(OutputColumns),
                            ["Records"] = records
                        };
                        client.Headers[HttpRequestHeader.ContentType] = "application/json";
                        response = client.UploadString(Endpoint, body.ToString(Formatting.None));
                    }
                }
                JObject answer = JObject.Parse(response);
                StatusMessage = (string)answer["TransmissionResults"] ?? "";
                OutputBatch.outputRecords = ((JArray)answer["Records"] ?? new JArray()).Select(r =>
                {
                    Record output = new Record();
                    foreach (JProperty field in ((JObject)r).Properties())
                    {
                        output.fieldAndData["MD_" + field.Name] = (string)field.Value;
                    }
                    return output;
                }).ToArray();
            }
            catch (Exception ex) when (ex is WebException || ex is JsonException)
            {
                ErrorStatus = true;
                StatusMessage = ex.Message;
            }
            return watch.Elapsed.TotalSeconds;
        }
    }
}
