/*
 * One external service in a Project's list, with an id, a name and a key-to-object Data map.
 */
using System.Collections.Generic;

namespace Autodesk.Management.Client.Entities.Projects;

public class ExternalService
{
    public string Id { get; set; }
    public string Name { get; set; }
    public Dictionary<string, object> Data { get; set; }
}
