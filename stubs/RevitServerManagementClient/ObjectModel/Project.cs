// Stand-in for the older model-management server's client: Project.
using System;

namespace Autodesk.RevitServer.Management.Client.ObjectModel
{
    public class Project
    {
        public Guid Id { get; set; }
    }
}
