// Stands in for the cloud data-management API client: Versions, the versions of an item.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Autodesk.Forge.Model
{
    public class Versions
    {
        public JObject Jsonapi { get; set; }
        public JObject Links { get; set; }
        public List<JObject> Data { get; set; }
    }
}
