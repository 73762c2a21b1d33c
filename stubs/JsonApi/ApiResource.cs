// Stand-in for the vendor's JSON:API library: ApiResource, one resource object (type, id, attributes, relationships).
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Autodesk.JsonApi.Model
{
    public class ApiResource
    {
        public string Id { get; set; }

        public string Type { get; set; }

        public JObject Attributes { get; set; } = new JObject();

        public IDictionary<string, ApiRelationship> Relationships { get; set; } = new Dictionary<string, ApiRelationship>();
    }
}
