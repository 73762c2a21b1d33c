/*
 * Tags each given element in the active view inside one transaction. TagElements checks the id
 * array and stores it, and ProcessRequest then leads to Execute. Execute places a room tag at a
 * room's location point, or an independent by-category tag at the centre of the element's view
 * bounding box. If any tag creation throws, the outer catch returns an error result and the
 * transaction is not committed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;

namespace Autodesk.Assistant.Tools.Tools.CurrentViewElements
{
    /// <summary>
    /// Tool that tags a Revit element with specific tag types.
    /// </summary>
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class TagElementsTool : ToolBase
    {
        public override string ToolName => "tagElements";

        /// <summary>
        /// TagElements stores this and Execute reads it. It is never null or empty when Execute is
        /// reached through TagElements.
        /// </summary>
        private long[] m_elementIds;

        [McpServerTool(
            Name = "tagElements",
            Title = "Tag Elements",
            ReadOnly = false)]
        [Description("Tag elements by their Ids with a specific tag type")]
        public Dictionary<string, object> TagElements([Description("The Ids of the elements to tag")] long[] elementIds)
        {
            if (elementIds == null || elementIds.Length == 0)
            {
                return HandleError("There were no elements provided to tag");
            }

            m_elementIds = elementIds;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;
                View activeView = doc.ActiveView;

                using (Transaction trans = new Transaction(doc, "Tag Elements"))
                {
                    trans.Start();

                    foreach (long id in m_elementIds)
                    {
                        Element element = doc.GetElement(new ElementId(id));

                        if (element is Room room)
                        {
                            // A room tag is placed at the room's location point reduced to plan
                            // UV, so its Z value is dropped.
                            var p = room.Location as LocationPoint;
                            UV uv = new UV(p.Point.X, p.Point.Y);
                            RoomTag tag = doc.Create.NewRoomTag(new LinkElementId(room.Id), uv, activeView.Id);
                        }
                        else
                        {
                            Reference eRef = new Reference(element);

                            // Doors and walls are tagged with a leader
                            bool addLeader = false;
                            if (element.Category != null)
                            {
                                // Built-in category ids equal their BuiltInCategory values, so
                                // comparing the cast integers picks out doors and walls, which are
                                // tagged with a leader.
                                int categoryId = (int)element.Category.Id.Value;
                                if (categoryId == (int)BuiltInCategory.OST_Doors || categoryId == (int)BuiltInCategory.OST_Walls)
                                {
                                    addLeader = true;
                                }
                            }

                            var bbox = element.get_BoundingBox(activeView);
                            // The tag point is the midpoint of the box corners. For example, Min
                            // (0,0,0) and Max (4,2,10) give (2,1,5).
                            XYZ point = new XYZ((bbox.Min.X + bbox.Max.X)/2.0, (bbox.Min.Y + bbox.Max.Y) / 2.0, (bbox.Min.Z + bbox.Max.Z) / 2.0);
                            IndependentTag tag = IndependentTag.Create(doc, activeView.Id, eRef, addLeader, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, point);
                        }

                        // Regenerating after each tag brings the document up to date before the
                        // next element is tagged.
                        doc.Regenerate();
                    }

                    trans.Commit();
                }

                var result = new Dictionary<string, object>
                {
                    { "outcome", "The elements have been succesfully tagged" }
                };

                return result;
            }
            catch (Exception ex)
            {
                return HandleError("An error occurred: " + ex.Message);
            }
        }
    }
}
