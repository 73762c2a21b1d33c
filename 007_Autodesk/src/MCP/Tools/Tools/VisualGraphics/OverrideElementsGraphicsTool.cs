/*
 * Exposes an MCP tool that applies Revit view graphic overrides to elements and categories across
 * several views. OverrideElementsGraphics checks counts and value ranges, then stores the input in
 * m_overrideElementsGraphicsInput, which every other method reads. Execute checks pattern ids,
 * then works view by view inside one transaction group, giving each view its own transaction and
 * handling element ids before categories. Each target goes to ElementGraphicsDispatcher first; if
 * no handler takes it, the current override settings are read, merged with the non-null input
 * fields and written back. Per-view outcome strings are gathered into the returned dictionary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;
using Autodesk.MCP.Tools.Tools.VisualGraphics.Model;
using Autodesk.MCP.Tools.Tools.VisualGraphics.Support;

namespace Autodesk.MCP.Tools.Tools.VisualGraphics
{
    [McpServerToolType, RevitMCPTool(ForPrivateServer = true)]
    public class OverrideElementsGraphicsTool : ToolBase
    {
        public override string ToolName => "override_elements_graphics";
        /// <summary>
        /// Set by OverrideElementsGraphics after validation and read by Execute and every helper;
        /// each call replaces it, so one instance carries one request at a time.
        /// </summary>
        ElementsGraphicOverridesData m_overrideElementsGraphicsInput;

        /// <summary>
        /// Runs only the checks that need no document: view and target counts and numeric ranges. A
        /// failure throws McpException before any Revit state is touched.
        /// </summary>
        [McpServerTool(Name = "override_elements_graphics", Title = "Override Elements Graphics", ReadOnly = false)]
        [Description("Overrides graphics of elements and/or categories in specified views, can change e.g. fill patterns, colours or detail level." +
            " Note 1: If user don't specify in what view/s they want the graphics overriden, assume it's about the active view." +
            " Note 2: Fill and line pattern Ids may be needed for the input, use get_fill_and_line_patterns to get these." +
            " Note 3: If the task is to colour elements, without more detailed specifcation, for both surface foreground and cut foreground" +
            " set visibility to true, fill pattern to solid fill and colour to given one." +
            " Note 4: Use this tool also for overriding graphics of Coordination Model links - for these links only transparency (SurfaceTransparency)" +
            " and color (SurfaceForegroundPatternColor) are supported." +
            " Example of a simple prompt to call the tool: Set surface background pattern Id to 100021, surface background color to green," +
            " projection line weight to 5, and apply halftone to elements with Ids 121, 122 and 123 and all doors and windows in the views with Ids 10021 and 10022.")]
        public Dictionary<string, object> OverrideElementsGraphics([Description("Data specifying what graphic overrides are to be applied." +
            " Note: To keep current value of a graphic property, use null (the default value) for given data structure field.")] ElementsGraphicOverridesData overrideElementsGraphicsInput)
        {
            // viewIds must be always provided
            if (!(overrideElementsGraphicsInput.ViewIds?.Length > 0))
            {
                // The null-conditional Length > 0 treats a null array and an empty one alike, so
                // both end up here.
                throw new McpException("There were provided no views to override graphics in.");
            }

            // at least one type of overrided element is required
            if (!(overrideElementsGraphicsInput.ElementIds?.Length > 0) &&
                !(overrideElementsGraphicsInput.Categories?.Length > 0))
            {
                throw new McpException("There were provided no elements nor categories to override graphics for.");
            }

            // validate all int properties that have to be within certain range of values
            if (overrideElementsGraphicsInput.CutLineWeight < 1 ||
                overrideElementsGraphicsInput.CutLineWeight > 16)
            {
                throw new McpException("CutLineWeight value is outside of the available range ( [1, 16] ).");
            }

            if (overrideElementsGraphicsInput.ProjectionLineWeight < 1 ||
                overrideElementsGraphicsInput.ProjectionLineWeight > 16)
            {
                throw new McpException("ProjectionLineWeight value is outside of the available range ( [1, 16] ).");
            }

            // Transparency also accepts 0, so its bounds are [0, 100] rather than starting at 1.
            if (overrideElementsGraphicsInput.SurfaceTransparency < 0 ||
                overrideElementsGraphicsInput.SurfaceTransparency > 100)
            {
                throw new McpException("SurfaceTransparency value is outside of the available range ( [0, 100] ).");
            }

            // Execute receives only a UIApplication and reads the request from this field, so the
            // input is stored only after every check above has passed.
            m_overrideElementsGraphicsInput = overrideElementsGraphicsInput;

            return ProcessRequest();
        }

        /// <summary>
        /// Returns a dictionary with an outcome sentence plus, when non-empty, lists of per-view
        /// success and failure messages; a bad pattern id throws McpException before any
        /// transaction starts.
        /// </summary>
        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            // Both lists hold full message strings, not bare ids: failures carry the error text,
            // and successes carry the string built by ConstructSuccessViewMessage.
            List<string> viewsWithNoOverridesIds = [];
            List<string> viewsWithSuccessfulOverridesIds = [];

            // All lookups and writes go to the active document, so every id in the input is read
            // as an id in that document.
            Document doc = uiApp.ActiveUIDocument.Document;

            // validate presence of provided fill and line patterns
            ValidateFillAndLinePatternIds(doc);

            // Pattern ids were just checked outside the group, so a bad id stops the request with
            // nothing changed. The group wraps one transaction per view, so a failing view rolls
            // back alone while the others keep their changes, and Assimilate merges the committed
            // ones into a single undo step.
            using (TransactionGroup overrideElementsGraphicsTransGroup = new(doc, Properties.Resources.Transaction_OverrideElementsGraphics))
            {
                overrideElementsGraphicsTransGroup.Start();

                // Views are processed in the order given; a duplicate id is processed and reported
                // twice, with the second pass merging over the result of the first.
                foreach (long viewId in m_overrideElementsGraphicsInput.ViewIds)
                {
                    using (Transaction overrideElementsGraphicsInViewTrans = new(doc, string.Format(Properties.Resources.Transaction_OverrideElementsGraphicsInView, viewId)))
                    {
                        // These counters are declared inside the view loop, so every view starts
                        // from zero.
                        int successElementOverrides = 0;
                        List<string> successCategoryOverrides = [], failCategoryOverrides = [];

                        try
                        {
                            overrideElementsGraphicsInViewTrans.Start();

                            // Done inside the try, so a missing id, or an id of an element that is
                            // not a View, rolls back only this view and lands in the failure list.
                            View view = doc.GetElement(new ElementId(viewId)) as View ?? throw new Exception($"View with Id {viewId} not found.");

                            if (m_overrideElementsGraphicsInput.ElementIds?.Length > 0)
                            {
                                // tracking number of successes is important when overriding amount of elements of given view/s
                                foreach (long elemId in m_overrideElementsGraphicsInput.ElementIds)
                                {
                                    // A failing element is skipped silently and only lowers
                                    // successElementOverrides; its error text is not kept.
                                    try
                                    {
                                        OverrideGraphicsOfElement(doc, view, elemId);
                                        successElementOverrides++;
                                    }
                                    catch (Exception) { /* continue overriding elements graphics even if error occurs */ }
                                }
                            }
                            
                            if (m_overrideElementsGraphicsInput.Categories?.Length > 0)
                            {
                                foreach (BuiltInCategory category in m_overrideElementsGraphicsInput.Categories)
                                {
                                    // Unlike elements, each failing category keeps its name and
                                    // error message, which ConstructSuccessViewMessage reports
                                    // later.
                                    try
                                    {
                                        OverrideGraphicsOfCategory(doc, view, category);
                                        successCategoryOverrides.Add(category.ToString());
                                    }
                                    catch (Exception e) { failCategoryOverrides.Add($"Category: {category.ToString()} , " +
                                        $"Error message: {e.Message}"); }
                                }
                            }

                            // Commit runs even if every element and category failed individually,
                            // so such a view still counts as succeeded and reports counts such as
                            // 0 of 3 elements.
                            overrideElementsGraphicsInViewTrans.Commit();

                            viewsWithSuccessfulOverridesIds.Add(ConstructSuccessViewMessage(viewId, successElementOverrides, successCategoryOverrides, failCategoryOverrides));
                        }
                        catch (Exception e)
                        {
                            // Reached only when starting the transaction, finding the view,
                            // committing or building the message throws; per-target errors are
                            // caught in the loops above.
                            overrideElementsGraphicsInViewTrans.RollBack();
                            viewsWithNoOverridesIds.Add($"View Id: {viewId}   ;   " +
                                $"Overrided graphics for no elements nor categories, error message: {e.Message}");
                        }

                    }
                }

                overrideElementsGraphicsTransGroup.Assimilate();
            }

            Dictionary<string, object> responseContent = [];
            // Example: ViewIds = [10021, 10022] with the second view missing gives "... succeeded
            // in 1 of 2 views." plus one entry under each list key.
            responseContent["outcome"] = $"Overriding elements/categories graphics fully or partially succeeded in {viewsWithSuccessfulOverridesIds.Count} of {m_overrideElementsGraphicsInput.ViewIds.Length} views.";
            
            // The list keys are added only when they have entries, so a caller must treat either
            // key as optional.
            if (viewsWithSuccessfulOverridesIds.Any())
            {
                responseContent["viewsForWhichOverridingSucceeded"] = viewsWithSuccessfulOverridesIds;
            }
            if (viewsWithNoOverridesIds.Any())
            {
                responseContent["viewsForWhichOverridingFailed"] = viewsWithNoOverridesIds;
            }

            return responseContent;
        }

        /// <summary>
        /// Checks up-front whether there exist all passed fill and line pattern ids - they're not validated by Revit.API when overriding
        /// element/category graphics.
        /// </summary>
        void ValidateFillAndLinePatternIds(Document doc)
        {
            // Each id field is checked only when it is set. Fill-pattern fields must resolve to a
            // FillPatternElement and line-pattern fields to a LinePatternElement, so a line
            // pattern id passed as SurfaceForegroundPatternId is rejected.
            if (m_overrideElementsGraphicsInput.CutBackgroundPatternId.HasValue)
            {
                Element element = doc.GetElement(new ElementId(m_overrideElementsGraphicsInput.CutBackgroundPatternId.Value));
                // The null test and the type test lead to the same not-found message, so the id of
                // a wall and an unknown id are reported alike.
                if (element is null || element is not FillPatternElement)
                {
                    throw new McpException($"Fill pattern with Id {m_overrideElementsGraphicsInput.CutBackgroundPatternId} not found.");
                }
            }
            if (m_overrideElementsGraphicsInput.CutForegroundPatternId.HasValue)
            {
                Element element = doc.GetElement(new ElementId(m_overrideElementsGraphicsInput.CutForegroundPatternId.Value));
                if (element is null || element is not FillPatternElement)
                {
                    throw new McpException($"Fill pattern with Id {m_overrideElementsGraphicsInput.CutForegroundPatternId} not found.");
                }
            }
            if (m_overrideElementsGraphicsInput.CutLinePatternId.HasValue)
            {
                Element element = doc.GetElement(new ElementId(m_overrideElementsGraphicsInput.CutLinePatternId.Value));
                if (element is null || element is not LinePatternElement)
                {
                    throw new McpException($"Line pattern with Id {m_overrideElementsGraphicsInput.CutLinePatternId} not found.");
                }
            }
            if (m_overrideElementsGraphicsInput.ProjectionLinePatternId.HasValue)
            {
                Element element = doc.GetElement(new ElementId(m_overrideElementsGraphicsInput.ProjectionLinePatternId.Value));
                if (element is null || element is not LinePatternElement)
                {
                    throw new McpException($"Line pattern with Id {m_overrideElementsGraphicsInput.ProjectionLinePatternId} not found.");
                }
            }
            if (m_overrideElementsGraphicsInput.SurfaceBackgroundPatternId.HasValue)
            {
                Element element = doc.GetElement(new ElementId(m_overrideElementsGraphicsInput.SurfaceBackgroundPatternId.Value));
                if (element is null || element is not FillPatternElement)
                {
                    throw new McpException($"Fill pattern with Id {m_overrideElementsGraphicsInput.SurfaceBackgroundPatternId} not found.");
                }
            }
            if (m_overrideElementsGraphicsInput.SurfaceForegroundPatternId.HasValue)
            {
                Element element = doc.GetElement(new ElementId(m_overrideElementsGraphicsInput.SurfaceForegroundPatternId.Value));
                if (element is null || element is not FillPatternElement)
                {
                    throw new McpException($"Fill pattern with Id {m_overrideElementsGraphicsInput.SurfaceForegroundPatternId} not found.");
                }
            }
        }

        /// <summary>
        /// Applies every provided (non-null) graphic property of the input to the given
        /// Autodesk.Revit.DB.OverrideGraphicSettings; properties left null keep their current values.
        /// </summary>
        /// <param name="overrides">Instance of existing overrides of given element/category in given view in which we
        /// want to apply new overrides</param>
        void OverwriteGraphicOverrides(OverrideGraphicSettings overrides)
        {
            // Changes the passed settings object in place; the change reaches the view only when
            // the caller passes it back to SetElementOverrides or SetCategoryOverrides. Pattern
            // ids are not rechecked here and rely on ValidateFillAndLinePatternIds having run
            // first.
            if (m_overrideElementsGraphicsInput.CutBackgroundPatternColor is not null)
            {
                overrides.SetCutBackgroundPatternColor(m_overrideElementsGraphicsInput.CutBackgroundPatternColor);
            }
            if (m_overrideElementsGraphicsInput.CutBackgroundPatternId.HasValue)
            {
                overrides.SetCutBackgroundPatternId(new ElementId(m_overrideElementsGraphicsInput.CutBackgroundPatternId.Value));
            }
            if (m_overrideElementsGraphicsInput.IsCutBackgroundPatternVisible.HasValue)
            {
                overrides.SetCutBackgroundPatternVisible(m_overrideElementsGraphicsInput.IsCutBackgroundPatternVisible.Value);
            }
            if (m_overrideElementsGraphicsInput.CutForegroundPatternColor is not null)
            {
                overrides.SetCutForegroundPatternColor(m_overrideElementsGraphicsInput.CutForegroundPatternColor);
            }
            if (m_overrideElementsGraphicsInput.CutForegroundPatternId.HasValue)
            {
                overrides.SetCutForegroundPatternId(new ElementId(m_overrideElementsGraphicsInput.CutForegroundPatternId.Value));
            }
            if (m_overrideElementsGraphicsInput.IsCutForegroundPatternVisible.HasValue)
            {
                overrides.SetCutForegroundPatternVisible(m_overrideElementsGraphicsInput.IsCutForegroundPatternVisible.Value);
            }
            if (m_overrideElementsGraphicsInput.CutLineColor is not null)
            {
                overrides.SetCutLineColor(m_overrideElementsGraphicsInput.CutLineColor);
            }
            if (m_overrideElementsGraphicsInput.CutLinePatternId.HasValue)
            {
                overrides.SetCutLinePatternId(new ElementId(m_overrideElementsGraphicsInput.CutLinePatternId.Value));
            }
            // Weights reach here only within 1 to 16, because the entry method rejects any other
            // set value.
            if (m_overrideElementsGraphicsInput.CutLineWeight.HasValue)
            {
                overrides.SetCutLineWeight(m_overrideElementsGraphicsInput.CutLineWeight.Value);
            }
            if (m_overrideElementsGraphicsInput.DetailLevel.HasValue)
            {
                overrides.SetDetailLevel(m_overrideElementsGraphicsInput.DetailLevel.Value);
            }
            if (m_overrideElementsGraphicsInput.Halftone.HasValue)
            {
                overrides.SetHalftone(m_overrideElementsGraphicsInput.Halftone.Value);
            }
            if (m_overrideElementsGraphicsInput.ProjectionLineColor is not null)
            {
                overrides.SetProjectionLineColor(m_overrideElementsGraphicsInput.ProjectionLineColor);
            }
            if (m_overrideElementsGraphicsInput.ProjectionLinePatternId.HasValue)
            {
                overrides.SetProjectionLinePatternId(new ElementId(m_overrideElementsGraphicsInput.ProjectionLinePatternId.Value));
            }
            if (m_overrideElementsGraphicsInput.ProjectionLineWeight.HasValue)
            {
                overrides.SetProjectionLineWeight(m_overrideElementsGraphicsInput.ProjectionLineWeight.Value);
            }
            if (m_overrideElementsGraphicsInput.SurfaceBackgroundPatternColor is not null)
            {
                overrides.SetSurfaceBackgroundPatternColor(m_overrideElementsGraphicsInput.SurfaceBackgroundPatternColor);
            }
            if (m_overrideElementsGraphicsInput.SurfaceBackgroundPatternId.HasValue)
            {
                overrides.SetSurfaceBackgroundPatternId(new ElementId(m_overrideElementsGraphicsInput.SurfaceBackgroundPatternId.Value));
            }
            if (m_overrideElementsGraphicsInput.IsSurfaceBackgroundPatternVisible.HasValue)
            {
                overrides.SetSurfaceBackgroundPatternVisible(m_overrideElementsGraphicsInput.IsSurfaceBackgroundPatternVisible.Value);
            }
            if (m_overrideElementsGraphicsInput.SurfaceForegroundPatternColor is not null)
            {
                overrides.SetSurfaceForegroundPatternColor(m_overrideElementsGraphicsInput.SurfaceForegroundPatternColor);
            }
            if (m_overrideElementsGraphicsInput.SurfaceForegroundPatternId.HasValue)
            {
                overrides.SetSurfaceForegroundPatternId(new ElementId(m_overrideElementsGraphicsInput.SurfaceForegroundPatternId.Value));
            }
            if (m_overrideElementsGraphicsInput.IsSurfaceForegroundPatternVisible.HasValue)
            {
                overrides.SetSurfaceForegroundPatternVisible(m_overrideElementsGraphicsInput.IsSurfaceForegroundPatternVisible.Value);
            }
            if (m_overrideElementsGraphicsInput.SurfaceTransparency.HasValue)
            {
                // Transparency was limited to 0–100 by the entry method before it arrives here.
                overrides.SetSurfaceTransparency(m_overrideElementsGraphicsInput.SurfaceTransparency.Value);
            }
        }

        /// <summary>
        /// Throws for an unknown id, which Execute counts as one failed element. Element-level
        /// overrides are read, merged and written back, so fields left null in the input keep their
        /// existing per-element values.
        /// </summary>
        void OverrideGraphicsOfElement(Document doc, View view, long elemId)
        {
            ElementId elemIdRevitType= new(elemId);

            Element element = doc.GetElement(elemIdRevitType);
            if (element is null)
            {
                throw new Exception($"Element with Id {elemId} not found in the document.");
            }

            // Handlers go first: a Coordination Model link instance is handled entirely by its
            // handler, and the standard per-element override below is then skipped.
            if (ElementGraphicsDispatcher.TryApplyToElement(doc, view, element, m_overrideElementsGraphicsInput))
            {
                return;
            }

            // Reading the current settings first is what preserves untouched fields; writing a
            // fresh settings object instead would drop existing overrides that the input leaves
            // null.
            OverrideGraphicSettings overrides = view.GetElementOverrides(elemIdRevitType);
            OverwriteGraphicOverrides(overrides);
            view.SetElementOverrides(elemIdRevitType, overrides);
        }

        /// <summary>
        /// For OST_CoordinationModels the dispatcher's handler throws rather than returning false,
        /// so that category always ends up in the view's failed-category list.
        /// </summary>
        void OverrideGraphicsOfCategory(Document doc, View view, BuiltInCategory category)
        {
            if (ElementGraphicsDispatcher.TryApplyToCategory(doc, view, category, m_overrideElementsGraphicsInput))
            {
                return;
            }

            ElementId catId = new(category);
            // Categories that cannot take overrides in this view throw here, before any settings
            // are read or written.
            if (!view.IsCategoryOverridable(catId))
            {
                throw new Exception($"Given category can't have graphic overrides in given view.");
            }

            // Same read, merge and write as for elements, applied to the view's overrides for the
            // whole category.
            OverrideGraphicSettings overrides = view.GetCategoryOverrides(catId);
            OverwriteGraphicOverrides(overrides);
            view.SetCategoryOverrides(catId, overrides);
        }

        /// <summary>
        /// Example: view 10021, with two of three element ids done, OST_Doors done and OST_Windows
        /// failed, gives "View Id: 10021. Overriden graphics for 2 of 3 elements. Overriden
        /// graphics for 1 categories: OST_Doors. Overriding graphics failed for 1 categories:
        /// Category: OST_Windows , Error message: …".
        /// </summary>
        string ConstructSuccessViewMessage(long viewId, int successElementsCount, List<string> successCategories, List<string> failCategories)
        {
            string message = $"View Id: {viewId}.";

            // Each part appears only when the matching input list was given, so an element-only
            // request says nothing about categories.
            if (m_overrideElementsGraphicsInput.ElementIds?.Length > 0)
            {
                message += $" Overriden graphics for {successElementsCount} of {m_overrideElementsGraphicsInput.ElementIds.Length} elements.";
            }

            if (m_overrideElementsGraphicsInput.Categories?.Length > 0)
            {
                if (successCategories.Any())
                {
                    message += $" Overriden graphics for {successCategories.Count} categories: {string.Join(" , ", successCategories)}.";
                }
                if (failCategories.Any())
                {
                    message += $" Overriding graphics failed for {failCategories.Count} categories: {string.Join(" ; ", failCategories)}.";
                }
            }

            return message;
        }

    }
}
