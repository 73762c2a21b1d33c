/*
 * Turns the value cached on a Dynamo node, a tree of MirrorData whose leaves may hold lists or
 * dictionaries, into plain .NET objects for watch output. GetNodeValueObject walks the tree depth
 * first and numbers every leaf with one shared counter, so WatchTraversalOptions can page through
 * leaves by StartIndex and MaxCount. Dictionaries and CLR collections found inside leaves take a
 * parallel path. GetAdaptiveStructure returns full data for small outputs and a shape summary
 * otherwise. GetNodeValueString builds a labelled tree of strings carrying each element's key
 * path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DesignScript.Builtin;
using Dynamo.Graph.Nodes;
using ProtoCore.Mirror;

namespace DynamoPlayer
{
    internal static class WatchNodeHandler
    {
        public static (object, int) GetNodeValueObject(NodeModel node, WatchTraversalOptions options)
        {
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }

            // Starts at -1 because each leaf pre-increments the counter, so the first leaf gets
            // index 0, and after a full walk the counter equals the leaf count minus one.
            int maxIndex = -1;
            var outObject = WatchNodeHandler.GetNodeValueObject(node.CachedValue, options, ref maxIndex);
            // The size is reported only when ComputeFullSize is set, because otherwise the walk
            // may stop after the requested page and the counter would undercount; -1 marks it as
            // unknown.
            return (outObject.Item1, options.ComputeFullSize ? maxIndex + 1 : -1);
        }

        public static object GetAdaptiveStructure(NodeModel node, int fullDataThreshold = 10, int maxLists = 1)
        {
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }

            // maxLists is passed on as the limit checked before each sample list is added.
            OutputStructureInfo structureInfo = AnalyzeListStructure(node.CachedValue, maxLists);

            // Dictionaries always come back as full data, as does any output with at most
            // fullDataThreshold leaves; a 3×4 list has 12 leaves, so with the default threshold of
            // 10 it yields the summary instead.
            if (structureInfo.Type == "Dictionary" || structureInfo.TotalLeafCount <= fullDataThreshold)
            {
                // Only the data half of the tuple is returned; the size is dropped.
                return GetNodeValueObject(node, new WatchTraversalOptions()).Item1;

            }
            else
            {
                return structureInfo;
            }
        }
        public static ValueStringContainer GetNodeValueString(NodeModel node)
        {
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }

            // A node that has not produced a value yields null rather than a container.
            if (node.CachedValue == null)
            {
                return null;
            }

            // Converts the mirror into nested List<object> values, so the emptiness checks and
            // ProcessWatchTree work on CLR types.
            object Watch3DNodeValue = GetNodeValue(node.CachedValue);
            // An empty top-level list or dictionary gets a fixed label and no Items; empty
            // containers nested deeper go through ProcessWatchTree.
            if (Watch3DNodeValue is IList listNodeValue && listNodeValue.Count == 0)
            {
                return new ValueStringContainer
                {
                    Value = "Empty List"
                };
            }

            if (Watch3DNodeValue is IDictionary dictNodeValue && dictNodeValue.Count == 0)
            {
                return new ValueStringContainer
                {
                    Value = "Empty Dictionary"
                };
            }

            return ProcessWatchTree(Watch3DNodeValue);

        }

        /// <summary>
        /// Recursively replaces each MirrorData collection with a List&lt;object&gt; of its
        /// converted elements; a non-collection gives its raw Data, which may itself be a
        /// dictionary.
        /// </summary>
        private static object GetNodeValue(MirrorData data)
        {

            if (data == null) return null;

            //if it's not a container, return the value;
            if (!data.IsCollection) return data.Data;

            var listResult = data.GetElements().Select(GetNodeValue).ToList();

            return listResult;
        }

        #region new Output handling
        /// <summary>
        /// Returns the converted value and a skip flag that tells the parent to leave the element
        /// out because it lies outside the requested leaf range. The ref counter is shared across
        /// the whole walk and holds the index of the last leaf seen.
        /// </summary>
        private static (object, bool) GetNodeValueObject(MirrorData data, WatchTraversalOptions options, ref int acumulatorIndex)
        {
            //If we have defined a range of values to output and we already met the required ammount of values, we can stop walking
            //this is usefull for random graphs as we won't be wasting no more time after the n-th value
            if(options.ComputeFullSize == false && options.StartIndex >= 0 && acumulatorIndex >= options.StartIndex + options.MaxCount)
            {
                return new(null, true);
            }

            if (data != null )
            {
                // The dictionary check comes before IsCollection, so a mirror holding a dictionary
                // is emitted as a dictionary, and its values are walked as CLR objects through
                // GetValueObject.
                if (TryProcessDictionary(data.Data, options, ref acumulatorIndex, out var dictTuple))
                {
                    return (dictTuple.Item1, dictTuple.Item2);
                }
                // Worked example: for [[a,b],[c,d]] with StartIndex 2 and MaxCount 1, a and b get
                // indices 0 and 1 and are skipped, so the first sublist is empty and dropped. Then
                // c gets 2 and is kept, and d gets 3 and is skipped, giving [[c]].
                if (data.IsCollection)
                {
                    var colList = data.GetElements();
                    var listResult = new List<object>();
                    foreach (var element in colList)
                    {
                        var (item, skip) = GetNodeValueObject(element, options, ref acumulatorIndex);
                        if (skip == false)
                        {
                            listResult.Add(item);
                        }
                    }
                    //Should avoid empty lists on last items
                    var (Item12, Item22) = options.StartIndex >= 0 && listResult.Count == 0 ? (null, true) : (listResult, false); 
                    return (Item12, Item22);
                }
            }


            // Every non-collection counts as one leaf, null included, whether or not it is
            // returned.
            acumulatorIndex++;

            //Only pass the values we are interested on
            if (options.StartIndex == -1 || options.StartIndex <= acumulatorIndex && acumulatorIndex < options.StartIndex + options.MaxCount)
            {

                // A null mirror inside the range yields a null entry that is not skipped;
                // ReturnObject chooses the raw Data over its ToString text.
                return new(data != null ? options.ReturnObject ? data.Data : data.Data?.ToString() : null, false);
            }


            //skip it
            return new(null, true);

        }

        /// <summary>
        /// Builds the shape summary for GetAdaptiveStructure. A null value gives an empty Value
        /// summary with zero leaves, and a dictionary returns at once with Type Dictionary and one
        /// leaf. A collection is measured by the recursive overload, and anything else is a single
        /// leaf.
        /// </summary>
        private static OutputStructureInfo AnalyzeListStructure(MirrorData data, int maxLists)
        {
            if (data == null)
            {
                return new OutputStructureInfo { Type = "Value", Dimensionality = 0, Shape = new List<int>(), SampleLists = new List<List<object>>(), SampleDictionaries = new List<Dictionary<string, object>>(), TotalLeafCount = 0 };
            }
            // TotalLeafCount starts at 1 because the list walk multiplies it by each level's
            // length.
            var structure = new OutputStructureInfo()
            {
                Shape = new List<int>(),
                SampleLists = new List<List<object>>() ,
                SampleDictionaries = new List<Dictionary<string, object>>() ,
                TotalLeafCount = 1,
            };
            if (data.Data is Dictionary || data.Data is IDictionary)
            {
                structure.Type = "Dictionary";
                return structure;
            }

            if (data.IsCollection)
            {
                structure.Type = "List";
                AnalyzeListStructure(data, structure, maxLists);
                return structure;
            }

            structure.Type = "Value";
            structure.Dimensionality = 0;
            structure.TotalLeafCount = 1;

            return structure;
        }

        /// <summary>
        /// Follows only the first element at each level. Each level's length is appended to Shape
        /// and multiplied into TotalLeafCount, and Dimensionality is set to the depth where the
        /// first leaf is met. For [[1,2,3],[4,5,6]] this gives Shape [2,3], TotalLeafCount 6 and
        /// Dimensionality 2; later siblings are taken to have the first one's length.
        /// </summary>
        private static void AnalyzeListStructure(MirrorData data, OutputStructureInfo result, int maxLists, int currentDepth = 0)
        {
            if (!data.IsCollection)
            {
                result.Dimensionality = currentDepth;
                return;
            }

            var elements = data.GetElements();
            int count = elements.Count();

            result.Shape.Add(count);
            result.TotalLeafCount *= count;

            // An empty level leaves TotalLeafCount at 0 and Dimensionality unset, since no leaf is
            // reached.
            if (count > 0)
            {
                var firstItem = elements.FirstOrDefault();
                AnalyzeListStructure(firstItem, result, maxLists, currentDepth + 1);

                // Only the level along the first-element chain whose first item is a leaf stores a
                // sample: the text of every item in that list.
                if (!firstItem.IsCollection)
                {
                    var sampleList = new List<object>();
                    foreach (var item in elements)
                    {
                        sampleList.Add(item.Data?.ToString());
                    }

                    // The count is checked before adding, so up to maxLists + 1 sample lists fit.
                    if (result.SampleLists.Count <= maxLists)
                    {
                        result.SampleLists.Add(sampleList);
                    }
                }
            }
        }

        /// <summary>
        /// Dictionary counterpart of the list walk. Each nesting level adds its key count to Shape,
        /// multiplies it into TotalLeafCount and follows the first key's value. At the first level
        /// whose first value is not a dictionary, all of that level's values are sampled as
        /// strings, and Dimensionality is set to the number of dictionary levels passed. Returns
        /// false, changing nothing, when data is not a dictionary.
        /// </summary>
        private static bool TryAnalyzeDictionaryStructure(
            object data, OutputStructureInfo result, int maxLists, int currentDepth = 0)
        {
            if (data is Dictionary dict)
            {
                currentDepth++;
                result.Type = "Dictionary";
                var keys = dict.Keys.ToList();
                result.Shape.Add(keys.Count);

                // An empty dictionary still adds 0 to Shape but leaves the leaf count and
                // Dimensionality as they were.
                if (keys.Count > 0)
                {
                    result.TotalLeafCount *= keys.Count;
                    var firstValue = dict.ValueAtKey(keys[0]);

                    // Value leaf case
                    if (!(firstValue is Dictionary || firstValue is IDictionary))
                    {
                        var sampleDict = new Dictionary<string, object>();
                        foreach (var key in keys)
                        {
                            sampleDict[key] = dict.ValueAtKey(key)?.ToString();
                        }
                        result.SampleDictionaries.Add(sampleDict);
                        result.Dimensionality = currentDepth;
                    }
                    else
                    {
                        // Recurse for nested dictionaries
                        return TryAnalyzeDictionaryStructure(firstValue, result, maxLists, currentDepth);
                    }
                }
                return true;
            }

            if (data is System.Collections.IDictionary sysDict)
            {
                currentDepth++;
                result.Type = "Dictionary";
                // Keys are cast to string, so a dictionary with any other key type throws
                // InvalidCastException here.
                var keys = sysDict.Keys.Cast<string>().ToList();
                result.Shape.Add(keys.Count);

                if (keys.Count > 0)
                {
                    result.TotalLeafCount *= keys.Count;
                    var firstValue = sysDict[keys.First()];

                    if (!(firstValue is Dictionary || firstValue is IDictionary))
                    {
                        var sampleDict = new Dictionary<string, object>();
                        foreach (var key in keys)
                        {
                            sampleDict[key] = sysDict[key]?.ToString();
                        }
                        result.SampleDictionaries.Add(sampleDict);
                        result.Dimensionality = currentDepth;
                    }
                    else
                    {
                        return TryAnalyzeDictionaryStructure(firstValue, result, maxLists, currentDepth);
                    }
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Converts a DesignScript or CLR dictionary into Dictionary&lt;string, object&gt;, walking
        /// each value through GetValueObject with the shared counter and omitting skipped entries.
        /// Returns false for null or non-dictionary data, and the out tuple is then not meant to be
        /// used.
        /// </summary>
        private static bool TryProcessDictionary(object data, WatchTraversalOptions options, ref int acumulatorIndex, out (Dictionary<string, object>, bool) dictTuple)
        {
            dictTuple = (null, true);
            if (data != null)
            {
                dictTuple.Item1 = new Dictionary<string, object>();
                dictTuple.Item2 = false;
                bool isDictionary = false;
                switch (data)
                {
                    case Dictionary dict:
                        isDictionary = true;
                        foreach (var key in dict.Keys)
                        {
                            var (item, skip) = GetValueObject(dict.ValueAtKey(key), options, ref acumulatorIndex);
                            if (skip == false)
                            {
                                dictTuple.Item1.Add(key, item);
                            }
                        }
                        break;
                    default:
                        {
                            if (data is IDictionary sysDict)
                            {
                                isDictionary = true;
                                foreach (var key in sysDict.Keys)
                                {
                                    var (item, skip) = GetValueObject(sysDict[key], options, ref acumulatorIndex);
                                    if (skip == false)
                                    {
                                        // CLR dictionary keys are stored by their ToString text,
                                        // so two keys with the same text make Add throw
                                        // ArgumentException.
                                        dictTuple.Item1.Add(key.ToString(),item);
                                    }
                                }
                                break;
                            }
                            
                            break;
                        }
                }


                // isDictionary separates a real dictionary from other non-null data; other data
                // returns false, so the caller tries its collection path.
                if (isDictionary)
                {
                    //Should avoid empty last items
                    if (options.StartIndex >= 0 && dictTuple.Item1.Count == 0)
                    {
                        // With an active page, a dictionary whose entries all fell outside it is
                        // dropped by its parent; with StartIndex -1, an empty dictionary is kept.
                        dictTuple.Item1 = null;
                        dictTuple.Item2 = true;
                    }
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The same paging walk as the MirrorData overload, for plain CLR values found inside
        /// dictionaries: dictionaries are handled first, then any ICollection as a list, and
        /// anything else as one leaf. Strings are not ICollection, so each string counts as a
        /// single leaf.
        /// </summary>
        private static (object, bool) GetValueObject(object data, WatchTraversalOptions options, ref int acumulatorIndex)
        {

            //If we have defined a range of values to output and we already met the required ammount of values, we can stop walking
            //this is usefull for random graphs as we won't be wasting no more time after the n-th value
            if (options.ComputeFullSize == false && options.StartIndex >= 0 && acumulatorIndex >= options.StartIndex + options.MaxCount)
            {
                return new(null, true);
            }

            if (TryProcessDictionary(data, options, ref acumulatorIndex, out var dictTuple))
            {
                return new(dictTuple.Item1, dictTuple.Item2);
            }
            else if (data is ICollection col)
            {
                var listResult = new List<object>();
                foreach(var item in col)
                {
                    var (itemValue, skip) = GetValueObject(item, options, ref acumulatorIndex);
                    if (skip == false)
                    {
                        listResult.Add(itemValue);
                    }
                }
                //Should avoid empty lists on last items
                if (options.StartIndex >= 0 && listResult.Count==0)
                {
                    return new(null, true);
                }
                return new(listResult, false);
            }
            else
            {
                
                // Leaf numbering continues the MirrorData walk's counter, so indices run without
                // gaps across values held in mirrors, dictionaries and lists.
                acumulatorIndex++;
                if (options.StartIndex == -1 || options.StartIndex <= acumulatorIndex && acumulatorIndex < options.StartIndex + options.MaxCount)
                {
                    return new(data is null ? null : options.ReturnObject ? data : data is null ? null : data.ToString(), false);

                }
            }
            //skip it
            return new(null, true);
        }
        #endregion


        //This will run through the Watch Tree, converting dictionaries and properties to strings
        private static ValueStringContainer ProcessWatchTree(object realItem, List<string> path = null)
        {
            // Each node records Path, the keys or indices from the root; each child gets its own
            // copy, so siblings never share one list. For ["a", {x:1}], the root is "List", with
            // item "0" having Path ["0"] and Value "a", and item "1" being "Dictionary" whose item
            // "x" has Path ["1","x"] and Value "1".
            var newItem = new ValueStringContainer
            {
                Path = path
            };
            if (realItem == null)
            {
                newItem.Value = null;
                return newItem;
            }
            else if (realItem is Dictionary dict)
            {
                foreach (var key in dict.Keys)
                {
                    // Items is created on the first key, so an empty dictionary keeps Items null.
                    if (newItem.Items == null)
                    {
                        newItem.Items = new Dictionary<string, ValueStringContainer>();
                    }

                    var path1 = path == null ? new List<string>() : new List<string>(path);
                    path1.Add(key);
                    var item = ProcessWatchTree(dict.ValueAtKey(key), path1);
                    newItem.Items.Add(key, item);
                }

                newItem.Value = "Dictionary";
                return newItem;
            }
            else if (realItem is System.Collections.IDictionary sysDict)
            {
                foreach (var key in sysDict.Keys)
                {
                    if (newItem.Items == null)
                    {
                        newItem.Items = new Dictionary<string, ValueStringContainer>();
                    }

                    var path1 = path == null ? new List<string>() : new List<string>(path);
                    // Keys become their ToString text; two keys with the same text make Add throw
                    // ArgumentException.
                    path1.Add(key.ToString());
                    var item = ProcessWatchTree(sysDict[key], path1);
                    newItem.Items.Add(key.ToString(), item);
                }
                newItem.Value = "Dictionary";
                return newItem;
            }
            else if (realItem is System.Collections.ICollection collection)
            {
                int count = collection.Count;
                int i = 0;
                foreach (var item in collection)
                {
                    if (newItem.Items == null)
                    {
                        newItem.Items = new Dictionary<string, ValueStringContainer>();
                    }

                    // List items are keyed by position, formatted with the invariant culture, so
                    // paths read the same under every locale.
                    string key = i.ToString(CultureInfo.InvariantCulture);
                    var path1 = path == null ? new List<string>() : new List<string>(path);
                    path1.Add(key);
                    var processedItem = ProcessWatchTree(item, path1);
                    newItem.Items.Add(key, processedItem);
                    i++;
                }

                newItem.Value = "List";
                return newItem;

            }
            else
            {
                try
                {
                    // Leaf text is ToString plus the value of a public Id property in brackets
                    // when the type has one, so text "P" with Id 42 becomes "P [42]".
                    newItem.Value = realItem.ToString();
                    var prop = realItem.GetType().GetProperty("Id");
                    if (prop != null)
                    {
                        newItem.Value += " [" + prop.GetValue(realItem) + "]";
                    }

                    return newItem;

                }
                catch
                {
                    // Any failure while converting, including a throwing ToString or Id getter,
                    // yields "???" and a log entry instead of an exception.
                    newItem.Value = "???";
                    DynamoPlayerLogger.Default?.LogError("exception when converting to string for watch");
                    return newItem;
                }
            }

        }



    }

}
