using System.Collections.Generic;

namespace ListwarePlus.Framework
{
    /// <summary>
    /// One row of the input file or of a service response, keyed by column name.
    /// </summary>
    public class Record
    {
        public Dictionary<string, string> fieldAndData = new Dictionary<string, string>();
    }

    /// <summary>
    /// The records sent in one request and the records that came back for them.
    /// </summary>
    public class Batch
    {
        public Record[] inputRecords;
        public Record[] outputRecords;
    }
}
