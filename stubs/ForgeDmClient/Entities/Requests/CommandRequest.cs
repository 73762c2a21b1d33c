// Stand-in for the vendor's data-management client: CommandRequest, a command document sent to a project.
using Autodesk.JsonApi.Model;

namespace Autodesk.Forge.Dm.Client.Entities.Requests
{
    public class CommandRequest
    {
        public string Project { get; set; }

        public ApiDocument Document { get; set; }
    }
}
