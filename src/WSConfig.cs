using System.Collections.Generic;
using ListwarePlus.Framework;

namespace ListwarePlus
{
    /// <summary>
    /// One service's entry in Config\wsConfigs.json. DataAggPath is not in the file; MainForm sets
    /// it to the service's statistics log under DataAgg.
    /// </summary>
    public class WSConfig
    {
        public string Endpoint { get; set; }
        public HTTP RequestType { get; set; }
        public int MaxRecordsPerRequest { get; set; }
        public bool OneToOne { get; set; }
        public string[] InputColumns { get; set; }
        public string[] OutputColumns { get; set; }
        public Dictionary<string, string> ServiceOptions { get; set; }
        public List<List<string>> RequiredFields { get; set; }
        /// <summary>
        /// Pairs of input field and "MD_" output field whose values are compared; an empty input
        /// field means there is nothing to compare against.
        /// </summary>
        public List<List<string>> BeforeAfterMap { get; set; }
        public string DataAggPath { get; set; }
    }
}
