/*
 * Places Revit tags from a JSON description. Execute reads an array of entries and switches the
 * active view to the view named by the first entry's target_view_id. Inside one transaction it
 * creates a category tag on each entry's target host at the given head position, taking the leader
 * setting and tag type from the entry. Any failure while reading or placing is caught and shown in
 * a dialog instead of the placed count.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace AnnotationCleanup;

public class PlaceTags
{
    public static void Execute(UIDocument uiDoc, string jsonPath)
    {
        try
        {
            Document doc = uiDoc.Document;
            string jsonString = File.ReadAllText(jsonPath);
            using JsonDocument document = JsonDocument.Parse(jsonString);
            JsonElement root = document.RootElement;

            ElementId hostElId;
            ElementId referenceHostElId;
            // Only the first entry decides the view, and every tag is created in it, so the root
            // must be a non-empty array.
            var ownerViewNativeElementID = new Autodesk.Revit.DB.ElementId(root[0].GetProperty("target_view_id").GetInt64());
            View ownerView = doc.GetElement(ownerViewNativeElementID) as View;
            uiDoc.ActiveView = ownerView;
            double headX;
            double headY;
            ElementId builtInCatId;
            ElementId tagTypeElId;
            int count = 0;
            using Transaction trans = new Transaction(doc, AnnotationCleanup.Properties.Resources.String_CreateTags);
            trans.Start();
            foreach (JsonElement ele in root.EnumerateArray())
            {
                JsonElement generatedTags = ele.GetProperty("generated_tag");
                // Entries with an empty generated_tag object are skipped and not counted.
                if (generatedTags.EnumerateObject().Count() == 0)
                {
                    continue;
                }
                {
                    hostElId = new ElementId(ele.GetProperty("target_host").GetProperty("element_id").GetProperty("Value").GetInt64());
                    referenceHostElId = new ElementId(ele.GetProperty("refernce_host").GetProperty("element_id").GetProperty("Value").GetInt64());
                    builtInCatId = new ElementId(generatedTags.GetProperty("built_in_category_id").GetInt64());
                    tagTypeElId = new ElementId(generatedTags.GetProperty("type_id").GetProperty("Value").GetInt64());
                    JsonElement tagHeadPosition = generatedTags.GetProperty("tag_head_position");
                    headX = tagHeadPosition.GetProperty("X").GetDouble();
                    headY = tagHeadPosition.GetProperty("Y").GetDouble();
                    bool hasLeader = false;
                    // If several parameters are named Leader Line, the last one wins, and without
                    // one the tag has no leader. Any val_raw string other than "0" turns the
                    // leader on.
                    foreach (JsonElement param in generatedTags.GetProperty("parameters").EnumerateArray())
                    {
                        if (param.GetProperty("name").GetString() == "Leader Line")
                        {
                            hasLeader = param.GetProperty("val_raw").GetString() != "0";
                        }
                    }
                    Element host = doc.GetElement(hostElId);
                    Reference refer = new Reference(host);
                    // The head point takes X and Y from the JSON and Z from the view's origin.
                    XYZ orientation = new XYZ(headX, headY, ownerView.Origin.Z);
                    IndependentTag placedTag = IndependentTag.Create(doc, ownerViewNativeElementID, refer, false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, orientation);
                    placedTag.HasLeader = hasLeader;
                    // The tag type from the JSON is applied after creation, since Create takes no
                    // type argument.
                    placedTag.ChangeTypeId(tagTypeElId);
                    count++;
                }
            }
            trans.Commit();
            TaskDialog.Show("Title", $"Placed {count} tags.");
        }
        catch (Exception ex)
        {
            TaskDialog.Show("Error", $"An error occurred while placing tags: {ex.Message}");
        }
    }
}
