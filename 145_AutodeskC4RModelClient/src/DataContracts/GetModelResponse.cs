/*
 * Response that wraps a single Model, whose property is tagged as the marshal target.
 */
using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.C4R.Model.Client.DataContracts
{
    public class GetModelResponse : RestResponse
    {       
        [MarshalTarget]
        public Model Model { get; set; }
    }

}
