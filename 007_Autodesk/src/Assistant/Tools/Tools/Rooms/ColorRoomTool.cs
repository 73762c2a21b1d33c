/*
 * Colors one room in the active view by giving the view a new room color fill scheme keyed on room
 * names and setting the color of the entry that matches this room's name. ColorRoom stores the
 * room id and color in fields and returns what ProcessRequest returns; Execute reads those fields.
 * Execute finds the room's name parameter, picks a base scheme, duplicates it, recolors one entry
 * and assigns the copy to the view, all in one transaction. Any failure is turned into a
 * HandleError result rather than thrown.
 */
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;

namespace Autodesk.Assistant.Tools.Tools.Rooms
{
    [McpServerToolType, RevitMCPTool(ForPrivateServer = true)]
    public class ColorRoomTool : ToolBase
    {
        /// <summary>
        /// Room element id from the caller, read by Execute.
        /// </summary>
        private long m_roomId;

        /// <summary>
        /// Color from the caller; Execute copies only its red, green and blue values into the
        /// scheme entry.
        /// </summary>
        private Color? m_color;

        public override string ToolName => "colorRoom";

        [McpServerTool(Name = "colorRoom", Title = "Color Room", ReadOnly = false)]
        [Description("Set a Revit room's color in Revit's current active view.")]
        public Dictionary<string, object> ColorRoom(
                [Description("The room's id")] long roomId,
                [Description("The color will be applied to the room")] Color color)
        {
            // Execute receives only the UIApplication, so the arguments reach it through these
            // fields.
            m_roomId = roomId;
            m_color = color;

            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                // A color fill scheme is assigned per view, so both an open document and an active
                // view are required.
                if (uiApp.ActiveUIDocument == null)
                {
                    throw new NullReferenceException("No active document!");
                }

                if (uiApp.ActiveUIDocument.ActiveView == null)
                {
                    throw new NullReferenceException("No active view!");
                }

                Document doc = uiApp.ActiveUIDocument.Document;
                View view = uiApp.ActiveUIDocument.ActiveView;

                // The pattern fails both when no element has this id and when the element is not a
                // Room, and both cases give the same error.
                if (doc.GetElement(new ElementId(m_roomId)) is not Room room)
                {
                    throw new Exception("Invalid room id!");
                }

                string roomName = string.Empty;

                using Transaction transaction = new Transaction(doc);
                transaction.Start("Fill room with color");

                ElementId roomNameParamDefId = ElementId.InvalidElementId;
                // The name parameter's definition id is what a color fill scheme is keyed on, so
                // the loop finds ROOM_NAME by its built-in id rather than by display name. It
                // stops at the first match, and an empty name is rejected because no scheme entry
                // could be matched to it.
                foreach (Parameter param in room.Parameters)
                {
                    if (param.Definition is InternalDefinition def
                        && def.BuiltInParameter == BuiltInParameter.ROOM_NAME)
                    {
                        roomNameParamDefId = def.Id;
                        roomName = param.AsValueString();
                        if (string.IsNullOrEmpty(roomName))
                        {
                            throw new Exception("Room name is empty!");
                        }
                        break;
                    }
                }
                if (roomNameParamDefId == ElementId.InvalidElementId)
                {
                    throw new Exception("Cannot find the NAME parameter def!");
                }

                Category roomCategory = doc.Settings.Categories[BuiltInCategory.OST_Rooms];
                ColorFillScheme? roomCFS = null;
                // The scheme the view already uses for rooms is taken as the base first, so its
                // existing entries and colors carry into the copy.
                ElementId roomCategoryCFSId = view.GetColorFillSchemeId(roomCategory.Id);
                if (roomCategoryCFSId != ElementId.InvalidElementId)
                {
                    roomCFS = doc.GetElement(roomCategoryCFSId) as ColorFillScheme;
                }
                else
                {
                    var cfsCollector = new FilteredElementCollector(doc);
                    var colorFillSchemes = cfsCollector.OfCategory(BuiltInCategory.OST_RoomColorFillSchemes)
                                                    .Cast<ColorFillScheme>()
                                                    .Where(c => c.CategoryId == roomCategory.Id);
                    if (!colorFillSchemes.Any())
                    {
                        throw new Exception("No room color scheme found, at least one room color scheme should exist!");
                    }
                    else
                    {
                        // When the view has no room scheme, one already keyed on the name
                        // parameter is preferred; otherwise the first room scheme is used and
                        // re-keyed below.
                        roomCFS = colorFillSchemes.Where(rcs => rcs.ParameterDefinition == roomNameParamDefId).FirstOrDefault()
                                    ?? colorFillSchemes.FirstOrDefault();
                    }
                }
                if (roomCFS == null)
                {
                    throw new Exception("Cannot find a base color fill scheme!");
                }

                // The GUID gives the copy a fresh name on every call, so the base scheme is never
                // changed and each successful call adds one more scheme to the document.
                ElementId cfsId = roomCFS.Duplicate(Guid.NewGuid().ToString());
                if (doc.GetElement(cfsId) is not ColorFillScheme newCFS)
                {
                    throw new Exception("Failed to create a new color scheme!");
                }

                newCFS.ParameterDefinition = roomNameParamDefId;
                IList<ColorFillSchemeEntry> entries = newCFS.GetEntries();
                // Entries are matched by exact, case-sensitive comparison. Because the scheme is
                // keyed on the name, the entry covers every room in the view that shares this
                // name.
                ColorFillSchemeEntry? targetEntry = entries.FirstOrDefault(e => e.GetStringValue() == roomName);
                if (targetEntry == null)
                {
                    throw new Exception("Cannot locate room: " + roomName);
                }
                targetEntry.Color = new Color(m_color.Red, m_color.Green, m_color.Blue);
                // The recolored entry takes effect only once the modified list is written back to
                // the scheme.
                newCFS.SetEntries(entries);

                // Switching the view to the copy makes the new color visible.
                view.SetColorFillSchemeId(roomCategory.Id, newCFS.Id);

                transaction.Commit();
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
