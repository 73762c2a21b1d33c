// Stand-in for the vendor's JSON:API library: JsonApiResponse, a service's JSON:API answer and its primary resource.
using System.Linq;
using Autodesk.JsonApi;
using Autodesk.JsonApi.Model;
using Newtonsoft.Json.Linq;

namespace Autodesk.Http.JsonApi
{
    public class JsonApiResponse
    {
        public JsonApiResponse(JObject json)
        {
            Json = json;
            Document = JsonApiConvert.Read(json);
        }

        public JObject Json { get; }

        public ApiDocument Document { get; }

        /// <summary>The primary resource (the first of a collection); null when the answer has none.</summary>
        public ApiResource System => Document.Resources.FirstOrDefault();
    }
}
