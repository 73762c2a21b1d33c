/*
 * Names by Guid the project that LockProjectAsync acts on.
 */
using System;
using Autodesk.Http;

namespace Autodesk.Management.Client.Entities.Projects;

public class LockProjectRequest : RestRequest
{
    public Guid Id { get; set; }
}
