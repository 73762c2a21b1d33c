/*
 * Tags Revit elements in the views named by the input and reports the result for each view entry,
 * as an MCP tool. TagElements rejects empty input, stores it in m_taggingInput and calls
 * ProcessRequest from the base type; Execute then reads that field, so the field must be set
 * before Execute runs. Execute opens one transaction group and a separate transaction for each
 * view entry, so an error in one entry rolls back only that entry's tags and is recorded while
 * later entries still run. For each view it first gathers the Ids of elements that already have a
 * tag there through GetTaggedElementsIdsForTags and skips those. Each remaining element goes to a
 * helper chosen by its kind: room, space, area or any other element.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Autodesk.MCP.Tools.Tools.Annotations.Model;
using ModelContextProtocol;
using ModelContextProtocol.Server;
using System;
using System.Collections.Generic;
using Autodesk.MCP.Tools.Properties;
using System.ComponentModel;
using System.Linq;

namespace Autodesk.MCP.Tools.Tools.Annotations
{
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class TagElementsTool : ToolBase
    {
        /// <summary>
        /// Category Ids, stored as ints, whose tags get a leader line; TagStandardElement compares
        /// the element's category Id against this list, so every other category is tagged without a
        /// leader.
        /// </summary>
        private static readonly List<int> s_elementCategoriesThatShouldHaveLeaders = new List<int>
        {
            (int)Autodesk.Revit.DB.BuiltInCategory.OST_Doors, (int)Autodesk.Revit.DB.BuiltInCategory.OST_Walls
        };

        /// <summary>
        /// Written by TagElements and read by Execute; each call to TagElements overwrites the
        /// input of the previous call.
        /// </summary>
        private TaggingData[] m_taggingInput;

        public override string ToolName => "tag_elements";

        [McpServerTool(Name = "tag_elements", Title = "Tag Elements", ReadOnly = false), Description(
            "Tags elements in specified views. " +
            "Note: Already tagged elements won't be tagged again. " +
            "Example of a simple prompt to call the tool: Tag elements with Ids 121, 122 and 123 in the view with Id 10021, and elements with Ids 122 and 124 in the view with Id 10022."
        )]
        public Dictionary<string, object> TagElements(
            [Description("Data needed for tagging. " +
            "Note 1: Each view in the data needs its own array of elements Ids. " +
            "Note 2: The same element Id can appear for many views.")] TaggingData[] taggingInput)
        {
            // An entry whose ElementsIds is null is not caught here; enumerating it throws inside
            // that view's transaction, so only that view is reported as failed.
            if (taggingInput == null || taggingInput.Length == 0) throw new McpException("No elements to tag.");
            m_taggingInput = taggingInput;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            int successfulViewsTagged = 0;
            List<string> viewsForWhichTaggingFailed = new List<string>();
            List<string> viewsForWhichTaggingSucceeded = new List<string>();
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;
                
                // The group gathers all per-view transactions; Assimilate merges them into one
                // undo step, and the outer catch rolls the whole group back if an exception
                // escapes the per-view handling.
                using (TransactionGroup tg = new TransactionGroup(doc, Properties.Resources.Transaction_TagElements))
                {
                    tg.Start();
                    try
                    {
                        // Matches every non-type IndependentTag or SpatialElementTag in the
                        // document; each view narrows this to the tags it owns through
                        // OwnerViewId.
                        var taggedElements = new FilteredElementCollector(doc).WhereElementIsNotElementType()
                            .Where(e => e is IndependentTag || e is SpatialElementTag);

                        foreach (var singleViewInput in m_taggingInput)
                        {
                            // These count elements, not views: elements tagged in this entry and
                            // elements skipped because they already had a tag in this view.
                            int viewsTagged = 0;
                            int viewsAlreadyTagged = 0;
                            // A transaction per entry lets an error undo only that view's tags
                            // while tags in views that already committed are kept.
                            using (Transaction t = new Transaction(doc, string.Format(Properties.Resources.Transaction_TagElementsInView, singleViewInput.ViewId)))
                            {
                                t.Start();
                                try
                                {
                                    View view = doc.GetElement(new ElementId(singleViewInput.ViewId)) as View;
                                    // An unknown Id and the Id of an element that is not a view
                                    // both give null here and become this entry's failure message.
                                    if (view == null) throw new Exception($"View with Id {singleViewInput.ViewId} not found.");
                                    List<Element> tagsInView = taggedElements.Where(e => e.OwnerViewId.Equals(view.Id)).ToList();
                                    HashSet<long> taggedElementsIds = GetTaggedElementsIdsForTags(tagsInView);

                                    foreach (var singleElementId in singleViewInput.ElementsIds)
                                    {
                                        // The set is built before this loop and never updated, so
                                        // an Id listed twice in one entry is tagged twice.
                                        if (taggedElementsIds.Contains(singleElementId)) { ++viewsAlreadyTagged; continue; }
                                        Element element = doc.GetElement(new ElementId(singleElementId));
                                        // A missing element aborts the whole entry, and tags
                                        // already made for earlier Ids in the same entry are
                                        // rolled back with it.
                                        if (element == null) throw new Exception($"Element with Id {singleElementId} not found.");
                                        
                                        // Rooms, spaces and areas each need their own creation
                                        // call; an area in a view that is not a ViewPlan is passed
                                        // a null view by the as-cast.
                                        if (element is Room)
                                            TagRoom(doc, view, element as Room);
                                        else if (element is Space)
                                            TagSpace(doc, view, element as Space);
                                        else if (element is Area)
                                            TagArea(doc, view as ViewPlan, element as Area);
                                        else
                                            TagStandardElement(doc, view, element);
                                        ++viewsTagged;
                                    }
                                    t.Commit();
                                    ++successfulViewsTagged;
                                    // For example, an entry with 3 Ids where 1 already had a tag
                                    // yields "Tagged 2 of 3 elements, 1 elements were already
                                    // tagged."
                                    viewsForWhichTaggingSucceeded.Add($"View Id: {singleViewInput.ViewId}" + $"   ;   " + $"Tagged {viewsTagged} of {singleViewInput.ElementsIds.Length} elements, {viewsAlreadyTagged} elements were already tagged.");
                                }
                                catch (Exception ex)
                                {
                                    t.RollBack();
                                    viewsForWhichTaggingFailed.Add($"View Id: {singleViewInput.ViewId}" + $"   ;   " + $"Tagged no elements, error message: {ex.Message}");
                                }
                            }
                        }
                        // Reached even when some entries failed, so the successful entries are
                        // kept as one undo step.
                        tg.Assimilate();
                    }
                    catch
                    {
                        // Only errors outside the per-view try, such as from creating the
                        // collector, land here; they discard every entry's tags before being
                        // rethrown.
                        tg.RollBack();
                        throw;
                    }
                }

                var returnValue = new Dictionary<string, object>();
                // The count is of committed entries, not distinct views: two entries for the same
                // view Id count twice, and with one of two entries failing the text reads "1 of 2
                // views".
                returnValue["outcome"] = $"The elements have been successfully tagged in {successfulViewsTagged} of {m_taggingInput.Length} views.";
                // The two lists are added only when not empty, so a caller sees just the keys that
                // apply.
                if (viewsForWhichTaggingSucceeded.Any())
                    returnValue["viewsForWhichTaggingSucceeded"] = viewsForWhichTaggingSucceeded;
                if (viewsForWhichTaggingFailed.Any())
                    returnValue["viewsForWhichTaggingFailed"] = viewsForWhichTaggingFailed;

                return returnValue;
            }
            catch (Exception ex)
            {
                // Wraps any error, including one rethrown from the group, in an McpException that
                // keeps only the message.
                throw new McpException("An error occurred: " + ex.Message);
            }
        }

        /// <summary>
        /// Builds the Ids of the elements the given tags point to. Room, space and area tags add
        /// their room, space or area when it is not null, and an IndependentTag adds the
        /// HostElementId of each tagged LinkElementId. Any other tag type adds nothing.
        /// </summary>
        private HashSet<long> GetTaggedElementsIdsForTags(List<Element> tags)
        {
            HashSet<long> taggedElementsIds = new HashSet<long>(tags.Count());

            foreach (Element element in tags)
            {
                if (element is RoomTag)
                {
                    Room room = (element as RoomTag).Room;
                    if (room != null) taggedElementsIds.Add(room.Id.Value);
                }
                else if (element is SpaceTag)
                {
                    Space space = (element as SpaceTag).Space;
                    if (space != null) taggedElementsIds.Add(space.Id.Value);
                }
                else if (element is AreaTag)
                {
                    Area area = (element as AreaTag).Area;
                    if (area != null) taggedElementsIds.Add(area.Id.Value);
                }
                else if (element is IndependentTag)
                {
                    var taggedIds = (element as IndependentTag).GetTaggedElementIds();
                    if (taggedIds != null)
                    {
                        foreach (var linkEid in taggedIds)
                        {
                            ElementId eid = linkEid?.HostElementId;
                            if (eid != null) taggedElementsIds.Add(eid.Value);
                        }
                    }
                }
            }

            return taggedElementsIds;
        }

        /// <summary>
        /// Puts the tag head at the room's location point with Z dropped; the room is passed as a
        /// LinkElementId made from its own Id.
        /// </summary>
        private void TagRoom(Document doc, View view, Room room)
        {
            var loctation = room.Location as LocationPoint;
            UV point = new UV(loctation.Point.X, loctation.Point.Y);
            RoomTag tag = doc.Create.NewRoomTag(new LinkElementId(room.Id), point, view.Id);
        }
        
        /// <summary>
        /// Same placement as TagRoom, but NewSpaceTag takes the space and the view objects instead
        /// of Ids.
        /// </summary>
        private void TagSpace(Document doc, View view, Space space)
        {
            var loctation = space.Location as LocationPoint;
            UV point = new UV(loctation.Point.X, loctation.Point.Y);
            SpaceTag tag = doc.Create.NewSpaceTag(space, point, view);
        }

        /// <summary>
        /// After creation the tag is moved to its area's reference location, so the location point
        /// only seeds the placement.
        /// </summary>
        private void TagArea(Document doc, ViewPlan viewPlan, Area area)
        {
            var loctation = area.Location as LocationPoint;
            UV point = new UV(loctation.Point.X, loctation.Point.Y);
            AreaTag tag = doc.Create.NewAreaTag(viewPlan, area, point);
            tag.MoveToReferenceLocation();
        }

        /// <summary>
        /// Creates a category-based, horizontal IndependentTag whose head sits at the centre of the
        /// element's bounding box in this view.
        /// </summary>
        private void TagStandardElement(Document doc, View view, Element element)
        {
            Reference elementRef = new Reference(element);

            // Determine if the tag should have a leader
            bool hasLeader = false;
            // Elements with no category never get a leader.
            if (element.Category != null) hasLeader = s_elementCategoriesThatShouldHaveLeaders.Contains((int)element.Category.Id.Value);

            // Calculate the center point of the element's bounding box
            BoundingBoxXYZ boundingBox = element.get_BoundingBox(view);
            // For example, Min (0,0,0) and Max (4,2,3) place the tag head at (2,1,1.5).
            XYZ tagHeadPosition = new XYZ(
                (boundingBox.Min.X + boundingBox.Max.X) / 2,
                (boundingBox.Min.Y + boundingBox.Max.Y) / 2,
                (boundingBox.Min.Z + boundingBox.Max.Z) / 2
            );

            // Tag the element
            var tag = IndependentTag.Create(
                doc, view.Id, elementRef, hasLeader, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, tagHeadPosition);
        }
    }
}
