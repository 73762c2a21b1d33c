/*
 * Places a room tag at the location point of each given room in the active view, all inside one
 * transaction. TagRoomsInActiveView stores the ids and calls ProcessRequest. Execute reads those
 * ids, creates the tags and commits, then checks whether room tags are hidden in that view and
 * adds a warning to the status if so. A failure while tagging rolls back every tag made in the
 * call and comes back as an error result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ModelContextProtocol.Server;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;

namespace Autodesk.Assistant.Tools.Tools.Rooms
{
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class TagRoomsTool : ToolBase
    {
        /// <summary>
        /// Not null once TagRoomsInActiveView has run, because a null argument becomes an empty
        /// array.
        /// </summary>
        private long[] m_roomIds;

        /// <summary>
        /// Unique identifier for the MCP tool
        /// </summary>
        public override string ToolName => "tagRooms";

        [McpServerTool(Name = "tagRooms", Title = "Tag Rooms", ReadOnly = false)]
        [Description("Tag Revit rooms by their ids in Revit's current active view.")]
        public Dictionary<string, object> TagRoomsInActiveView(
            [Description("The rooms' ids")] long[] roomIds)
        {
            m_roomIds = roomIds ?? Array.Empty<long>();

            return ProcessRequest();
        }

        /// <summary>
        /// Executes the main logic of the tool.
        /// </summary>
        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                // With no ids there is nothing to do, so it reports success without opening a
                // transaction or reading the document.
                if (m_roomIds.Length == 0)
                {
                    return new Dictionary<string, object> { { "status", "Success" } };
                }

                Document doc = uiApp.ActiveUIDocument.Document;
                View active_view = doc.ActiveView;
                
                // Tag elements
                using (Transaction transaction = new Transaction(doc, "Tag Rooms"))
                {
                    transaction.Start();
                    try
                    {
                        // Ids that resolve to no element, or to something that is not a room, are
                        // skipped without notice. Rooms whose Location is not a LocationPoint are
                        // skipped too. Only a null tag from creation counts as a failure.
                        foreach (long roomId in m_roomIds)
                        {
                            Room room = doc.GetElement(new ElementId(roomId)) as Room;
                            if (room is not null)
                            {
                                LocationPoint location = room.Location as LocationPoint;
                                if (location is not null)
                                {
                                    // The tag goes at the X and Y of the room's point; Z is
                                    // dropped because NewRoomTag takes a two-dimensional UV point.
                                    UV uv = new UV(location.Point.X, location.Point.Y);
                                    RoomTag roomTag = doc.Create.NewRoomTag(new LinkElementId(room.Id), uv, active_view.Id);
                                    
                                    if (roomTag is null)
                                    {
                                        throw new Exception("Room tagging failed.");
                                    }
                                }
                            }
                        }
                        // Committing only after the loop makes the batch all-or-nothing, so one
                        // failed tag discards the ones already created.
                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        // The rollback happens before the rethrow. The outer catch then reports
                        // "An error occurred: Failed to tag rooms: ..." with the inner message.
                        transaction.RollBack();
                        throw new Exception($"Failed to tag rooms: {ex.Message}");
                    }
                }

                // Add a warning to the status if tag categories are turned off in the active view
                Autodesk.Revit.DB.Category roomTagsCategory =
                doc.Settings.Categories.get_Item(BuiltInCategory.OST_RoomTags);
                // The visibility check runs after the commit, so tags are created even when the
                // category is hidden. The hidden state only changes the status text.
                bool isVisible = !active_view.GetCategoryHidden(roomTagsCategory.Id);
                string message = "Success";
                if (!isVisible)
                {
                    message = message + "However, Room Tag categories are turned off in the VG and are not visible.";
                }

                return new Dictionary<string,object>{{"status", message}};
            }
            catch (Exception ex)
            {
                return HandleError($"An error occurred: {ex.Message}");
            }
        }
    }
}
