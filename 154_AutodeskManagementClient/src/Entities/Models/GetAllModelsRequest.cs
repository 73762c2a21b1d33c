/*
 * Filters for GetAllModelsAsync; ProjectId is a string here, not a Guid, and IncludeDeletedModels
 * starts false.
 */
using System.Collections.Generic;
using Autodesk.Http;

namespace Autodesk.Management.Client.Entities.Models;

public class GetAllModelsRequest : RestRequest
{
    public string ProjectId { get; set; }

    public bool IncludeDeletedModels { get; set; } = false;
    
    public string ExternalService { get; set; }

    public ICollection<string> Ids { get; set; }

    public string Source { get; set; }
}
