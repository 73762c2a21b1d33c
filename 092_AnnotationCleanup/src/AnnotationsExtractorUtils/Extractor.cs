/*
 * Writes the annotations of one plan view to a JSON file. The view is checked first. Then each
 * non-type element in the view that is not hidden is sorted by kind: tags that are not orphaned,
 * text notes and valid dimensions each go into their own list on a ViewData, and any other element
 * goes into a host-candidate list. The ViewData is then serialized into view_<id>.json in the
 * given folder.
 */
using System.Collections.Generic;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System.Text.Json;
using System.IO;
namespace AnnotationsExtractorUtils{
    public class Extractor{
        /// <summary>
        /// Shows an error dialog and returns false when the view is null, has no view transforms,
        /// is not a ceiling, floor, area or engineering plan, or is not a ViewPlan. Returns true
        /// once the file is written; errors from writing the file are not caught here.
        /// </summary>
        public static bool ExtractAnnotationsFromView(Document doc, View view, string basePath) {
            var visible_element_list = new List<Element>();
            // The null test comes first so that HasViewTransforms is never called on a null view.
            if(null == view || !view.HasViewTransforms()){
                TaskDialog.Show("Error", "Invalid view"); return false;
            }
            if(ViewType.CeilingPlan != view.ViewType && ViewType.FloorPlan != view.ViewType && ViewType.AreaPlan != view.ViewType && ViewType.EngineeringPlan != view.ViewType){
                TaskDialog.Show("Error", "Unsupported view type");
                return false;
            }
            ViewPlan planView = view as ViewPlan;
            if(null == planView){
                TaskDialog.Show("Error", $"Null plan"); return false;
            }
            var viewData = new ViewData(view);
            // Every data constructor below receives this same identity transform.
            Transform MT = Transform.Identity;
            // Passing the view id limits the collector to elements in that view, and dropping
            // element types leaves only instances.
            var collector = new FilteredElementCollector(view.Document, view.Id);
            collector = collector.WhereElementIsNotElementType();

            var elementsInView = collector.ToElements();
            // The type test alone picks the branch, so each element enters at most one list.
            // Orphaned tags and invalid dimensions are dropped; they do not fall through to the
            // host list.
            foreach (Element elem in elementsInView) {
                if (!elem.IsHidden(view)) {
                    Element typeElem = elem.Document.GetElement(elem.GetTypeId());
                    if (elem is IndependentTag tag) {
                        if(!tag.IsOrphaned){
                            
                            visible_element_list.Add(elem);
                            viewData.visible_tags.Add(new IndependentTagData(tag, view, MT));
                        }
                    }
                    else if (elem is SpatialElementTag spatialTag){
                        if(!spatialTag.IsOrphaned){
                            visible_element_list.Add(elem);
                            viewData.visible_spatial_element_tags.Add(new SpatialElementTagData(spatialTag, view, MT));
                        }
                    }
                    else if (elem is TextNote textNote) {
                        visible_element_list.Add(elem);
                        viewData.visible_text_notes.Add(new TextData(textNote, view, MT));
                    }
                    else if (elem is Dimension dimension) {
                        if (dimension.IsValid) {
                            visible_element_list.Add(elem);
                            viewData.visible_dimensions.Add(new DimensionData(dimension, view, MT));
                        }
                    }
                    else {
                        // potential host candidates
                        viewData.visible_hosts.Add(new ElementWithBBoxData(elem, view, MT));
                    }
                }
            }
            // The id's text form names the file. For example, an id of 12345 gives
            // view_12345.json. An existing file with that name is overwritten.
            string json_path = Path.Combine(basePath, $"view_{view.Id}.json");
            using (StreamWriter outputFile = new StreamWriter(json_path))
            {
                outputFile.WriteLine(JsonSerializer.Serialize(viewData));
            }
            return true;
        }

    }

}
