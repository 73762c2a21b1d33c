/*
 * Base request that names a project by a string id and a model by a URN, both marked
 * MarshalIgnore.
 */
using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.C4R.Model.Client.DataContracts
{
    public class RcmModelBasedRequest : RestRequest
    {
        [MarshalIgnore]
        public string ProjectId { get; set; }

        [MarshalIgnore]
        public string ModelUrn { get; set; }
    }
}
