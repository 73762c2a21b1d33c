// Stand-in for the document-management service's client API: answer to an upload, sync or delete.
using System.Collections.Generic;

namespace Autodesk.DesktopConnector.API
{
    public class CommandResult
    {
        public bool IsSuccess { get; set; }
        public IEnumerable<Item> ItemsCreated { get; set; } = new List<Item>();
    }
}
