/*
 * Describes an output value's structure: type name, dimensionality, optional shape, sample lists
 * or dictionaries, and a total leaf count.
 */
using System;
using System.Collections.Generic;

namespace DynamoPlayer
{
    public class OutputStructureInfo
    {
        public string Type { get; set; }
        public int Dimensionality { get; set; }
        public List<int>? Shape { get; set; }

        public List<List<object?>> SampleLists { get; set; }
        public List<Dictionary<string, object?>>? SampleDictionaries { get; set; }
        public long TotalLeafCount { get; set; }
    }
}
