// Stand-in for the older model-management server's client: ModelRequest, a request about one model of a project.
using Autodesk.RevitServer.Management.Client.ObjectModel;

namespace Autodesk.RevitServer.Management.Client
{
    public class ModelRequest
    {
        public ModelAction Action { get; set; }

        public Project Project { get; set; }

        public Model Model { get; set; }
    }
}
