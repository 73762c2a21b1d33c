// Stand-in for the vendor's JSON:API library: JsonApiConvert, reads and writes JSON:API documents.
using System.Collections.Generic;
using System.Linq;
using Autodesk.JsonApi.Model;
using Newtonsoft.Json.Linq;

namespace Autodesk.JsonApi
{
    public static class JsonApiConvert
    {
        public static JObject Write(ApiDocument document)
        {
            var resources = document.Resources.Select(WriteResource).ToArray();
            JToken data = document.IsCollection ? new JArray(resources) : (JToken)resources.FirstOrDefault() ?? JValue.CreateNull();
            return new JObject { { "jsonapi", new JObject { { "version", "1.0" } } }, { "data", data } };
        }

        public static ApiDocument Read(JObject json)
        {
            var data = json["data"];
            if (data is JArray array)
                return new ApiDocument { IsCollection = true, Resources = array.OfType<JObject>().Select(ReadResource).ToList() };
            var document = new ApiDocument();
            if (data is JObject single)
                document.Resources.Add(ReadResource(single));
            return document;
        }

        private static JObject WriteResource(ApiResource resource)
        {
            var json = new JObject { { "type", resource.Type } };
            if (resource.Id != null)
                json["id"] = resource.Id;
            json["attributes"] = resource.Attributes ?? new JObject();
            if (resource.Relationships?.Count > 0)
            {
                var relationships = new JObject();
                foreach (var pair in resource.Relationships)
                {
                    var ids = (pair.Value.Data ?? new ApiResourceIdentifier[0]).Select(i => new JObject { { "type", i.Type }, { "id", i.Id } }).ToArray();
                    relationships[pair.Key] = new JObject { { "data", pair.Value.IsCollection ? new JArray(ids) : (JToken)ids.FirstOrDefault() ?? JValue.CreateNull() } };
                }
                json["relationships"] = relationships;
            }
            return json;
        }

        private static ApiResource ReadResource(JObject json)
        {
            var resource = new ApiResource
            {
                Id = (string)json["id"],
                Type = (string)json["type"],
                Attributes = json["attributes"] as JObject ?? new JObject()
            };
            if (json["relationships"] is JObject relationships)
            {
                foreach (var pair in relationships.Properties())
                {
                    var data = pair.Value["data"];
                    var ids = (data is JArray a ? a.OfType<JObject>() : data is JObject o ? new[] { o } : Enumerable.Empty<JObject>())
                        .Select(i => new ApiResourceIdentifier((string)i["id"], (string)i["type"])).ToArray();
                    resource.Relationships[pair.Name] = new ApiRelationship { Data = ids, IsCollection = data is JArray };
                }
            }
            return resource;
        }
    }
}
