/*
 * Request for CreateProjectAsync; Id reads Project.Id, so Project must be set before Id is read.
 */
using System;
using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.Management.Client.Entities.Projects
{
    public class CreateProjectRequest : RestRequest
    {
        public Guid Id => this.Project.Id;

        [MarshalTarget]
        public Project Project { get; set; }
    }
}
