/*
 * Names by Guid the project that UnLockProjectAsync acts on.
 */
using System;
using Autodesk.Http;

namespace Autodesk.Management.Client.Entities.Projects;

public class UnLockProjectRequest : RestRequest
{
    public Guid Id { get; set; }
}
