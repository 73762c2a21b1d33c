/*
 * Maps element permission ids to readable element info and makes deep copies of itself, both when
 * built from another dictionary and through Clone. Its attributes make Json.NET write it as a JSON
 * array and name its parts for the data contract serializer.
 */
using Newtonsoft.Json;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Runtime.Serialization;

    [JsonArray]
    [CollectionDataContract(Name = "ReadableElementInfoMap", ItemName = "ReadableElementInfo", KeyName = "ElementPermissionId", ValueName = "ReadableElementInfo", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    public class ReadableElementInfoMap : Dictionary<ElementPermissionId, ReadableElementInfo>,
        ICloneable
    {
        // Maps the element to its workset and owner information.

        /// <summary>
        /// Two-steps de-serialization/construction.
        /// </summary>
        public ReadableElementInfoMap()
            : base()
        {
        }

        public ReadableElementInfoMap(Dictionary<ElementPermissionId, ReadableElementInfo> map)
            : base()
        {
            foreach (var key in map.Keys)
            {
                // Each key and value is cloned, so the new map shares no entry objects with the
                // source.
                this.Add(key.Clone() as ElementPermissionId, map[key].Clone() as ReadableElementInfo);
            }
        }

        /// <summary>
        /// Clone implementation.
        /// </summary>
        public Object Clone()
        {
            ReadableElementInfoMap cloneObj = new ReadableElementInfoMap();

            foreach (KeyValuePair<ElementPermissionId, ReadableElementInfo> keyValue in this)
            {
                // Copies entries the same way the dictionary constructor does.
                cloneObj.Add(keyValue.Key.Clone() as ElementPermissionId,
                    keyValue.Value.Clone() as ReadableElementInfo);
            }

            return cloneObj;
        }
    }
}
