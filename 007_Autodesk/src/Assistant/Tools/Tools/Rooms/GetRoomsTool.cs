/*
 * Lists the placed rooms of the active document as a JSON string. GetRooms only calls
 * ProcessRequest. Execute collects room elements, keeps those with a positive area, projects each
 * to an anonymous record of id, name, number, area, level name and point location, and serializes
 * the list. Errors come back through HandleError.
 */
using System.ComponentModel;
using System.Text.Json;
using System.Text.Json.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;

namespace Autodesk.Assistant.Tools.Tools.Rooms
{
    [McpServerToolType, RevitMCPTool(ForPrivateServer = true)]
    public class GetRoomsTool : ToolBase
    {
        public override string ToolName => "getRooms";

        [McpServerTool(Name = "getRooms", Title = "Get Rooms", ReadOnly = true)]
        [Description("Get all rooms in the current Revit document with their details including ID, name, number, area, and location.")]
        public Dictionary<string, object> GetRooms()
        {
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;
                FilteredElementCollector collector = new FilteredElementCollector(doc);
                // Rooms with an area of zero or less are dropped, so unplaced or unenclosed rooms
                // do not appear in the result.
                ICollection<Element> rooms = collector.OfCategory(BuiltInCategory.OST_Rooms)
                                                    .WhereElementIsNotElementType()
                                                    .Cast<Room>()
                                                    .Where(r => r.Area > 0)
                                                    .ToList<Element>();

                // Area is rounded to two decimals in the document's internal units. A room without
                // a point location reports X and Y of 0.0, and a room whose level element is
                // missing reports "Unknown".
                var roomInfos = rooms.Select(r => new
                {
                    RoomId = r.Id.Value,
                    RoomName = r.Name ?? "",
                    RoomNumber = ((Room)r).Number ?? "",
                    RoomArea = Math.Round(((Room)r).Area, 2),
                    Level = doc.GetElement(r.LevelId)?.Name ?? "Unknown",
                    LocationX = r.Location is LocationPoint lp ? Math.Round(lp.Point.X, 2) : 0.0,
                    LocationY = r.Location is LocationPoint lp2 ? Math.Round(lp2.Point.Y, 2) : 0.0
                });

                // The list is stored as one serialized string, not as nested objects, so callers
                // must parse it. No matching rooms gives the string "[]".
                return new Dictionary<string, object>()
                {
                    { "rooms", JsonSerializer.Serialize(roomInfos) }
                };
            }
            catch (Exception ex)
            {
                return HandleError($"An error occurred: {ex.Message}");
            }
        }
    }
}
