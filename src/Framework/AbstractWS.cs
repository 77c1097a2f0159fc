using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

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
}
