/*
 * Lists permission requests and deep-copies them: both the enumerable constructor and Clone add a
 * Clone of each request, so the new list shares no request objects with its source.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    /// <summary>
    /// A list of element permission requests.
    /// </summary>
    [JsonArray]
    [CollectionDataContract(
       Name = "ElementPermissionRequestList",
       Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    public class ElementPermissionRequestList : List<ElementPermissionRequest>, ICloneable
    {
        public ElementPermissionRequestList()
        { }

        public ElementPermissionRequestList(IEnumerable<ElementPermissionRequest> requests)
        {
            foreach (ElementPermissionRequest req in requests)
            {
                // A null entry in the source throws a NullReferenceException here, since Clone is
                // called on each element.
                Add( req.Clone() as ElementPermissionRequest );
            }
        }

        public object Clone()
        {
            ElementPermissionRequestList newRequestList = new ElementPermissionRequestList();
            foreach (ElementPermissionRequest req in this)
            {
                newRequestList.Add( req.Clone() as ElementPermissionRequest );
            }
            return newRequestList;
        }
    }
}
