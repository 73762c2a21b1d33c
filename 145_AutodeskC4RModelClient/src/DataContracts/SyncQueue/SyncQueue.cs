/*
 * Sync queue of one model, read and written by Newtonsoft.Json under camelCase keys: a model GUID,
 * a last-updated time, a version and the list of entries.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Autodesk.C4R.Model.Client.DataContracts.SyncQueue
{
    public class SyncQueue
    {
        [JsonProperty("modelId")]
        public Guid ModelId { get; set; }
        [JsonProperty("lastUpdated")]
        public DateTime LastUpdated { get; set; }
        /// <summary>
        /// Starts at 1, so the value stays 1 when a JSON payload has no "version" key.
        /// </summary>
        [JsonProperty("version")]
        public int Version { get; set; } = 1;
        [JsonProperty("entries")]
        public List<SyncQueueEntry> Entries { get; set; }
    }
}
