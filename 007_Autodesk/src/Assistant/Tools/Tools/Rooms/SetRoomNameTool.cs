/*
 * Renames one room inside a single transaction. SetRoomNumber stores the id and the new name in
 * fields and returns what ProcessRequest returns; Execute reads the fields, looks up the room and
 * assigns the name. Errors come back through HandleError.
 */
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;

namespace Autodesk.Assistant.Tools.Tools.Rooms
{
    [McpServerToolType, RevitMCPTool(ForPrivateServer = true)]
    public class SetRoomNameTool : ToolBase
    {
        private long m_roomId;

        private string m_roomName;

        public override string ToolName => "setRoomName";

        [McpServerTool(Name = "setRoomName", Title = "Set Room Name", ReadOnly = false)]
        [Description("Set a room name to a Revit room")]
        public Dictionary<string, object> SetRoomNumber(
                [Description("The room's id")] long roomId,
                [Description("The room name will be applied to the room")] string roomName)
        {
            m_roomId = roomId;
            // A null name is stored as an empty string, so Execute always has a non-null value to
            // assign.
            m_roomName = roomName ?? string.Empty;

            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;

                // Ids that resolve to nothing and ids of elements that are not rooms are both
                // reported as invalid.
                if (doc.GetElement(new ElementId(m_roomId)) is not Room room)
                {
                    throw new Exception($"Invalid room id: {m_roomId}");
                }

                // Assigning the name modifies the document, so it must happen inside a started
                // transaction.
                using (Transaction transaction = new Transaction(doc, "Set Room Name"))
                {
                    transaction.Start();
                    room.Name = m_roomName;
                    transaction.Commit();
                }
            }
            catch (Exception ex)
            {
                return HandleError($"An error occurred: {ex.Message}");
            }

            return new Dictionary<string, object>()
            {
                { "status", "Success" }
            };
        }
    }
}
