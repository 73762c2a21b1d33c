/*
 * Identifies by Guid the single project that GetProjectAsync fetches.
 */
using System;
using Autodesk.Http;

namespace Autodesk.Management.Client.Entities.Projects;

public class GetProjectRequest : RestRequest
{
    public Guid Id { get; set; }
}
