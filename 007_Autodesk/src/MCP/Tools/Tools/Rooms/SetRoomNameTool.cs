/*
 * Renames one room by id inside a named transaction. The tool method stores the id and name in
 * fields, Execute reads them, and it reports success once the transaction commits.
 */
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.MCP.Tools.Properties;

namespace Autodesk.MCP.Tools.Tools.Rooms
{
    [McpServerToolType, RevitMCPTool(ForPrivateServer = true)]
    public class SetRoomNameTool : ToolBase
    {        
        public override string ToolName => "set_room_name";

        [McpServerTool(
            Name = "set_room_name",
            Title = "Set Room Name",
            ReadOnly = false)]
        [Description("Sets a name to a room. " +
                     "Example of a simple prompt to call the tool: Rename the room with Id 121 to 'Living room'.")]
        public Dictionary<string, object> SetRoomNumber(
            [Description("Id of the room to rename.")] long roomId,
            [Description("Name that will be set to the room.")] string roomName)
        {
            m_roomId = roomId;
            // A null name is stored as an empty string, so Execute never assigns null to
            // Room.Name.
            m_roomName = roomName ?? string.Empty;

            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            var doc = uiApp.ActiveUIDocument.Document;

            var room = doc.GetElement(new Autodesk.Revit.DB.ElementId(m_roomId)) as Autodesk.Revit.DB.Architecture.Room;

            if (room == null)
            {
                throw new McpException($"The room Id {m_roomId} is invalid.");
            }

            // The transaction name comes from the resources. The rename must happen between Start
            // and Commit because it changes the document.
            using (var transaction = new Autodesk.Revit.DB.Transaction(doc, Properties.Resources.Transaction_SetRoomName))
            {
                transaction.Start();
                room.Name = m_roomName; 
                transaction.Commit();
            }

            // Success is returned only after Commit; an invalid id throws earlier, before any
            // transaction starts.
            var ret = new Dictionary<string, object>
            {
                { "status", "Success" }
            };

            return ret;
        }

        private long m_roomId;
        private string m_roomName;
    }
}
