/*
 * Request for UpdateProjectAsync; Id is read from Project.Id, so Project must be set before Id is
 * read.
 */
using System;
using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.Management.Client.Entities.Projects;

public class UpdateProjectRequest : RestRequest
{
    public Guid Id => Project.Id;

    [MarshalTarget]
    public Project Project { get; set; }
}
