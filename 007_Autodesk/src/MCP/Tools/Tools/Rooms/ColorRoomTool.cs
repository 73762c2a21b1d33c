/*
 * Colors one room in the active view by editing a copy of a room color fill scheme that is keyed
 * on the room name parameter. ColorRoom stores the room id and color in fields, and Execute reads
 * them. Execute finds the room's name, chooses a base scheme, duplicates it, and recolors the
 * entry whose value equals that name. It then assigns the duplicate to the view, and all of this
 * happens inside one transaction. Because the entry is matched by name and not by id, the room
 * must have a non-empty name that the scheme lists.
 */
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autodesk.MCP.Tools.Properties;

namespace Autodesk.MCP.Tools.Tools.Rooms
{
    [McpServerToolType, RevitMCPTool(ForPrivateServer = true)]
    public class ColorRoomTool : ToolBase
    {        
        public override string ToolName => "color_room";

        [McpServerTool(
            Name = "color_room",
            Title = "Color Room",
            ReadOnly = false)]
        [Description("Sets a color to a room in the active view. " +
                     "Example of a simple prompt to call the tool: Color the room with Id 121 to blue.")]
        public Dictionary<string, object> ColorRoom(
            [Description("Id of room to color.")] long roomId,
            [Description("Color that will be applied to the room.")] Autodesk.Revit.DB.Color color)
        {
            m_roomId = roomId;
            m_color = color;

            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            if (uiApp.ActiveUIDocument == null)
            {
                throw new System.NullReferenceException("Active document not found.");
            }

            if (uiApp.ActiveUIDocument.ActiveView == null)
            {
                throw new System.NullReferenceException("Active view not found.");
            }

            var doc = uiApp.ActiveUIDocument.Document;
            var activeView = uiApp.ActiveUIDocument.ActiveView;

            // An id that does not resolve to a Room, such as a wall's id, gives null here and is
            // reported as invalid.
            var room = doc.GetElement(new Autodesk.Revit.DB.ElementId(m_roomId)) as Autodesk.Revit.DB.Architecture.Room;

            if (room == null)
            {
                throw new McpException($"Id of the room is invalid.");
            }

            string roomName = string.Empty;

            using (var transaction = new Autodesk.Revit.DB.Transaction(doc))
            {
                transaction.Start(Properties.Resources.Transaction_FillRoomWithColor);
                var roomNameParamDefId = Autodesk.Revit.DB.ElementId.InvalidElementId;

                // Find room name parameter id.
                foreach (Autodesk.Revit.DB.Parameter p in room.Parameters)
                {
                    // The first ROOM_NAME parameter either ends the search with a non-empty name
                    // or throws, because an empty name could not be matched to a scheme entry
                    // later.
                    if (p.Definition is Autodesk.Revit.DB.InternalDefinition intDef
                        && intDef.BuiltInParameter == Autodesk.Revit.DB.BuiltInParameter.ROOM_NAME)
                    {
                        roomNameParamDefId = intDef.Id;
                        roomName = p.AsValueString();

                        if (!string.IsNullOrEmpty(roomName))
                        {
                            break;
                        }
                        else
                        {
                            throw new McpException("Room name is empty.");
                        }                
                    }
                }

                // This is reached only if the room has no ROOM_NAME parameter at all.
                if (roomNameParamDefId == Autodesk.Revit.DB.ElementId.InvalidElementId)
                {
                    throw new McpException("Cannot find the NAME parameter def.");
                }

                var roomCategory = doc.Settings.Categories.get_Item(Autodesk.Revit.DB.BuiltInCategory.OST_Rooms);

                Autodesk.Revit.DB.ColorFillScheme baseScheme = null;
                
                // Find base color scheme
                var baseSchemeId = activeView.GetColorFillSchemeId(roomCategory.Id);
                // After one successful call the view already holds the earlier duplicate, so later
                // calls copy it and keep the colors set before.
                if (baseSchemeId != Autodesk.Revit.DB.ElementId.InvalidElementId)
                {
                    baseScheme = doc.GetElement(baseSchemeId) as Autodesk.Revit.DB.ColorFillScheme;
                }
                else
                {
                    // The scheme doesn't exist, so try to find any other color scheme that can be used as the base.
                    var rcss = new Autodesk.Revit.DB.FilteredElementCollector(doc).OfCategory(Autodesk.Revit.DB.BuiltInCategory.OST_ColorFillSchema)
                        .Cast<Autodesk.Revit.DB.ColorFillScheme>().Select(c => c).Where(c => c.CategoryId == roomCategory.Id);

                    if (!rcss.Any())
                    {
                        throw new McpException("No room color scheme found, at least one room color scheme should exist.");
                    }

                    // A scheme already keyed on the name parameter is preferred; otherwise the
                    // first room scheme is used and rekeyed below.
                    baseScheme = rcss.Where(rcs => rcs.ParameterDefinition == (roomNameParamDefId)).FirstOrDefault();
                    if (baseScheme == null)
                        baseScheme = rcss.FirstOrDefault();
                }
                    
                if (baseScheme == null)
                {
                    throw new McpException("Cannot find a base color fill scheme.");
                }

                // Duplicate the base color scheme to create a view scheme that is specific to this view (and therefore editable).
                var duplicatedSchemeId = baseScheme.Duplicate(System.Guid.NewGuid().ToString());

                // The duplicate gets a fresh GUID as its name, so repeated calls never clash on
                // scheme names. Every call therefore adds one more scheme to the document.
                var newScheme = doc.GetElement(duplicatedSchemeId) as Autodesk.Revit.DB.ColorFillScheme;
                if (newScheme == null)
                {
                    throw new McpException("Failed to create a new color scheme.");
                }

                // The copy is keyed on room name so that its entries hold name values that can be
                // compared with roomName.
                newScheme.ParameterDefinition = roomNameParamDefId;

                var colorSchemeEntries = newScheme.GetEntries();                

                // The match is exact and case-sensitive, so "Office" does not match "office".
                var para = colorSchemeEntries.FirstOrDefault(e => e.GetStringValue() == roomName);

                if (para == null)
                {
                    throw new McpException("Cannot locate room with name: " + roomName);
                }

                // Only the red, green and blue components of the requested color are copied into a
                // new Color.
                para.Color = new Autodesk.Revit.DB.Color(m_color.Red, m_color.Green, m_color.Blue);

                // Apply the changes
                newScheme.SetEntries(colorSchemeEntries);

                // The duplicate is set on the view only after its entries are written, so the view
                // never shows a half-edited scheme.
                activeView.SetColorFillSchemeId(roomCategory.Id, newScheme.Id);

                transaction.Commit();
            }

            var ret = new Dictionary<string, object>
            {
                { "status", "Success" }
            };

            return ret;
        }

        /// <summary>
        /// Set by ColorRoom and read by Execute; they hold the latest request only.
        /// </summary>
        private long m_roomId;
        private Autodesk.Revit.DB.Color m_color;
    }
}
