using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Newtonsoft.Json;

namespace Autodesk.AECDM.DataTransmitter.Writer
{
    /// <summary>
    /// Helper class representing a chunk of the payload for sending to the server
    /// </summary>
    public class DataTransmitterWriterChunk
    {
        /// <summary>
        /// Maximum element count per upsert or delete command.
        /// </summary>
        public const double ElementCountPerOperationLimit = 1000.0;

        /// <summary>
        /// Maximum generated commands in a chunk.
        /// </summary>
        public const int GeneratedCommandCountLimit = 10;

        /// <summary>
        /// Size is an estimate. It is exact for the first element, then grows by each element plus
        /// one comma.
        /// </summary>
        public int TotalElementCount { get; private set; }
        public int Size { get; private set; } // In bytes
        public int SizeLimit { get; }
        public int ElementSizeLimit { get; }
        public bool HasUpsert => _upsertElementJson.Any();
        public bool HasDelete => _deleteElementIds.Any();
        public int UpsertElementCount => _upsertElementCount;
        public int DeleteElementCount => _deleteElementCount;

        int _upsertElementCount = 0;
        int _deleteElementCount = 0;
        readonly List<string> _upsertElementJson = new();
        readonly List<string> _deleteElementIds = new();


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sizeLimit">Maximum byte size of the payload</param>
        /// <param name="elementSizeLimit">Maximum byte size of an element update. Cannot exceed sizeLimit.</param>
        public DataTransmitterWriterChunk(int sizeLimit, int elementSizeLimit)
        {
            if (sizeLimit <= 0) throw new ArgumentOutOfRangeException(nameof(sizeLimit));
            SizeLimit = sizeLimit;

            if (elementSizeLimit <= 0) throw new ArgumentOutOfRangeException(nameof(elementSizeLimit), elementSizeLimit, "Element size limit must be a positive integer");
            // For example, a 5,000,000-byte chunk keeps the 524,288-byte element limit, while a
            // 100,000-byte chunk caps elements at 100,000 bytes.
            ElementSizeLimit = elementSizeLimit > SizeLimit ? SizeLimit : elementSizeLimit;

            // An empty chunk still has a size equal to the byte length of its placeholder JSON.
            Size = Encoding.UTF8.GetByteCount(ToJsonString());
            TotalElementCount = 0;
        }

        /// <summary>
        /// Adds an element JSON string to the list
        /// </summary>
        /// <param name="json">JSON string to add</param>
        /// <param name="elementJson">JSON string list for elements to add or delete from the chunk</param>
        bool TryAdd(string json, List<string> elementJson)
        {
            var jsonSize = Encoding.UTF8.GetByteCount(json);
            if (jsonSize > ElementSizeLimit)
            {
                throw new ArgumentOutOfRangeException(nameof(json), json,
                    $"Size of the JSON to add ({jsonSize} bytes) exceeds the size limit ({ElementSizeLimit} bytes)");
            }

            // The first element re-measures the full JSON, because the upsert or delete wrapper
            // text is added only once that section exists.
            if (!HasUpsert && !HasDelete)
            {
                elementJson.Add(json);
                // A later first item in the other list adds its wrapper without a re-measure, so
                // Size can undercount.
                Size = Encoding.UTF8.GetByteCount(ToJsonString()); //May be inaccurate if operations are added or changed.
                TotalElementCount++;
                return true;
            }
            else
            {
                // The element size, plus the current size, plus one comma must not exceed
                // SizeLimit.
                var newSize = jsonSize + Size + 1; //Comma separator
                if (newSize > SizeLimit)
                {
                    /* Chunk size overflow! */
                    return false;
                }
                elementJson.Add(json);
                Size = newSize;
                TotalElementCount++;
                return true;
            }
        }

        /// <summary>
        /// Each started block of 1000 elements is one command. For example, 1001 upserts and 1
        /// delete give 2 plus 1, which is 3 commands.
        /// </summary>
        int GetGeneratedCommandCount(int upsertElementCount, int deleteElementCount)
        {
            return (int)(Math.Ceiling(upsertElementCount / ElementCountPerOperationLimit) +
                Math.Ceiling(deleteElementCount / ElementCountPerOperationLimit));
        }

        public bool TryAddUpsertElement(string elementJson)
        {
            // The command limit is checked before the size check. With no deletes, at most 10,000
            // upserts fit in a chunk.
            if (GetGeneratedCommandCount(UpsertElementCount + 1, DeleteElementCount) > GeneratedCommandCountLimit) { return false; }

            if (TryAdd(elementJson, _upsertElementJson))
            {
                _upsertElementCount++;
                return true;
            }
            return false;
        }

        public bool TryAddDeleteElementId(string idJson)
        {
            if (GetGeneratedCommandCount(UpsertElementCount, DeleteElementCount + 1) > GeneratedCommandCountLimit) { return false; }

            if (TryAdd(idJson, _deleteElementIds))
            {
                _deleteElementCount++;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Generates JSON string for sending to server for batch operations.
        /// </summary>
        public string ToJsonString()
        {
            // The server expects a valid operation even when there are no elements, so an empty
            // upsert is sent.
            if (!HasUpsert && !HasDelete)
            {
                return "{" +
                    "\"elementData\": {" +
                        "\"upsert\": {" +
                            "\"mode\": \"COMPONENTS_REPLACE_ALL\", " +
                            "\"elements\": []" +
                        "}" +
                    "}" +
                "}";
            }

            var items = new List<string>();

            if (HasUpsert)
            {
                items.Add("\"upsert\": {" +
                                "\"mode\": \"COMPONENTS_REPLACE_ALL\", " +
                                "\"elements\": [" + string.Join(",", _upsertElementJson) + "]" +
                            "}");
            }

            if (HasDelete)
            {
                items.Add("\"delete\": {" +
                                "\"elementIds\": [" + string.Join(",", _deleteElementIds) + "]" +
                            "}");
            }

            return "{" +
                    "\"elementData\": {" + string.Join(",", items) + "}" +
                "}";
        }
    }
}
