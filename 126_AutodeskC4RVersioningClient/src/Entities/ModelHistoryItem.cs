/*
 * Holds one model history entry: its version number, timestamp, user name and comment text.
 */
using System;

namespace Autodesk.C4R.Versioning.Client.Entities
{
    public class ModelHistoryItem
    {
        public int Version { get; set; }
        public DateTime Time { get; set; }
        public string User { get; set; }
        public string Comment { get; set; }
    }
}
