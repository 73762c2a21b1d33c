/*
 * Result of GetModelAsync, holding the single Model marked with MarshalTarget.
 */
using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.Management.Client.Entities.Models;

public class GetModelResponse : RestResponse
{
    [MarshalTarget]
    public Model Model { get; set; }
}
