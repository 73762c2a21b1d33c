/*
 * Result of UpdateModelAsync, returning the Model marked with MarshalTarget.
 */
using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.Management.Client.Entities.Models;

public class UpdateModelResponse : RestResponse
{
    [MarshalTarget]
    public Model Model { get; set; }
}
