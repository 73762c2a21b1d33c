/*
 * One user's place in a SyncQueue, mapped to camelCase JSON keys. It holds an entry GUID, the
 * user's string id, first and last names, when the entry was added, a status, and an integer
 * position.
 */
using System;
using Newtonsoft.Json;

namespace Autodesk.C4R.Model.Client.DataContracts.SyncQueue
{
    public class SyncQueueEntry
    {
        [JsonProperty("id")]
        public Guid Id { get; set; }
        [JsonProperty("userId")]
        public string UserId { get; set; }
        [JsonProperty("firstName")]
        public string FirstName { get; set; }
        [JsonProperty("lastName")]
        public string LastName { get; set; }
        [JsonProperty("dateAdded")]
        public DateTime DateAdded { get; set; }
        [JsonProperty("status")]
        public SyncQueueEntryStatus Status { get; set; }
        [JsonProperty("position")]
        public int Position { get; set; }
    }
}
