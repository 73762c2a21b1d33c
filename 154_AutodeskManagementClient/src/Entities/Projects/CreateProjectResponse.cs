/*
 * Result of CreateProjectAsync; its Project property is marked with MarshalTarget.
 */
using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.Management.Client.Entities.Projects
{
    public class CreateProjectResponse : RestResponse
    {
        [MarshalTarget]
        public Project Project { get; set; }
    }
}
