/*
 * Result of GetAllModelsAsync; the Models sequence is the property marked with MarshalTarget.
 */
using System.Collections.Generic;
using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.Management.Client.Entities.Models;

public class GetAllModelsResponse : RestResponse
{
    [MarshalTarget]
    public IEnumerable<Model> Models { get; set; }
}
