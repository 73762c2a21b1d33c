/*
 * Lists the document's placed rooms as a JSON string with id, name, number, area, two forms of
 * level name, and location. GetRooms takes no arguments, and Execute queries every non-type
 * element in the Rooms category. It keeps only rooms with positive area.
 */
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.Json;
using Autodesk.MCP.Tools.Tools.ElementParameters;
using Autodesk.Revit.DB;

namespace Autodesk.MCP.Tools.Tools.Rooms
{
    [McpServerToolType, RevitMCPTool(ForPrivateServer = true)]
    public class GetRoomsTool : ToolBase
    {
        public override string ToolName => "get_rooms";

        [McpServerTool(
            Name = "get_rooms",
            Title = "Get Rooms",
            ReadOnly = true)]
        [Description("Gets info about all rooms in the document with their details including Id, name, number, area, and location. " +
                     "Example of a simple prompt to call the tool: List me all rooms in the project.")]
        public Dictionary<string, object> GetRooms()
        {
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            if (uiApp.ActiveUIDocument == null)
            {
                throw new McpException("No active document has been found.");
            }

            var doc = uiApp.ActiveUIDocument.Document;

            var roomCollector = new FilteredElementCollector(doc)
                .OfCategory(BuiltInCategory.OST_Rooms)
                .WhereElementIsNotElementType();

            // Rooms with zero area are dropped, so unplaced or unenclosed rooms do not appear.
            var rooms = roomCollector.Cast<Autodesk.Revit.DB.Architecture.Room>()
                .Where(r => r.Area > 0)
                .ToList();

            // Area and coordinates are rounded to two decimals, so 215.3847 becomes 215.38. X and
            // Y are 0 when the location is not a point. LevelName is read from the room's level
            // parameter, while Level is the name of the element at LevelId, or "Unknown" if that
            // is missing.
            var roomInfo = rooms.Select(r => new
            {
                Id = r.Id.Value,
                Name = r.Name ?? "",
                Number = r.Number ?? "",
                Area = System.Math.Round(r.Area, 2),
                LevelName = ElementParameterToolHelper.GetFormattedParameterValue(
                    r.get_Parameter(BuiltInParameter.ROOM_LEVEL_NAME)),
                Level = doc.GetElement(r.LevelId)?.Name ?? "Unknown",
                X = r.Location is LocationPoint lp ? System.Math.Round(lp.Point.X, 2) : 0,
                Y = r.Location is LocationPoint lp2 ? System.Math.Round(lp2.Point.Y, 2) : 0
            });

            // The records are serialized into one string, so callers receive text under "rooms"
            // that they must parse again.
            return new Dictionary<string, object>
            {
                { "rooms", JsonSerializer.Serialize(roomInfo) }
            };
        }
    }
}
