using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AECDM.TraversalAPI.Abstractions;

namespace Autodesk.AECDM.Schema
{
    /// <summary>
    /// This class is aiming to streamline the schema tree.
    /// </summary>
    internal static class SchemaPruner
    {
        // assuming this class is immutable.
        private static Dictionary<string, List<string>> s_schemaPrunePattern = new Dictionary<string, List<string>>
        {
            { "autodesk.data:reference-2.0.0", new List<string>{"objectId", "id"} }//Shorten reference val entry.
        };

        /// <summary>
        /// Maps the reference typeid to the primitive type name its pruned value is replaced by.
        /// </summary>
        private static Dictionary<string, string> s_schemaReplacePattern = new Dictionary<string, string>
        {
            { "autodesk.data:reference-2.0.0", "String" }//Shorten reference val entry.
        };
        /// <summary>
        /// None primitive value, should exclude primitive value, for example in specvalue structure.
        /// any property that only contains typeid and Val, which val can be expanded to a primitive data type.
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        public static bool PruneSchema(SchemaProperty property)
        {
            //replace value with only one entry. or non primitive type.
            if (property == null)
            {
                return false;
            }

            // Breadth-first walk; once a prune-pattern typeid is met, each following level keeps
            // only the key named by the next step of its path.
            var q = new Queue<SchemaProperty>();
            q.Enqueue(property);
            // A value of -1 means no prune path is active yet.
            int prunePathIdx = -1;
            var prunePath = new List<string>();
            while (q.Count > 0)
            {
                var property1 = q.Dequeue();
                //not poly property
                if (property1.Typeids.Count == 1 && property1.IdType == PolymorphismType.Concrete)
                {
                    string typeId = property1.Typeids[0];
                    if (s_schemaPrunePattern.TryGetValue(typeId, out var path))
                    {
                        prunePathIdx = 0;
                        prunePath = path;
                    }

                    var subProperties = property1.Properties;
                    // With no active path, the walk stops at the first concrete node with more
                    // than one child, so only single-child chains are inspected.
                    if (subProperties.Count > 1 && prunePathIdx < 0)
                    {
                        break;
                    }

                    if (prunePathIdx >= 0 && prunePathIdx < prunePath.Count)
                    {
                        // Keeps only the child named by the current path step, for example
                        // "objectId", then "id" one level down.
                        foreach (var item in subProperties.Where(kvp => kvp.Key != prunePath[prunePathIdx]).ToList())
                        {
                            subProperties.Remove(item.Key);
                        }
                        prunePathIdx++;
                    }
                    {
                        // Children are queued whether or not this level was pruned.
                        foreach (var entry in subProperties)
                        {
                            q.Enqueue(entry.Value);
                        }
                    }
                }
            }

            // The tree is pruned in place; the return value is always false.
            return false;
        }
    }
}
