// Stand-in for the vendor's JSON:API library: ApiDocument, a document's primary data (one resource or a collection).
using System.Collections.Generic;

namespace Autodesk.JsonApi.Model
{
    public class ApiDocument
    {
        public IList<ApiResource> Resources { get; set; } = new List<ApiResource>();

        /// <summary>True: "data" is an array; false: "data" is the first resource.</summary>
        public bool IsCollection { get; set; }
    }
}
