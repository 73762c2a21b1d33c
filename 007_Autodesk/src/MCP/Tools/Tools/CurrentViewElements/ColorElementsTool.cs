/*
 * Applies a solid colour to given Revit elements in the active view, as view-specific graphic
 * overrides. ColorElements checks the caller's ids and colour, stores them in instance fields,
 * then returns the result of ProcessRequest. Execute reads those fields, so they must be set
 * before it runs. Execute finds a solid fill pattern, then sets surface and cut overrides for each
 * id inside one transaction. Any failure rolls the transaction back and is reported as an
 * McpException.
 */
using Autodesk.MCP.Tools.Tools.CurrentViewElements;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;


namespace Autodesk.MCP.Tools.Tools.CurrentViewElements
{
    [RevitMCPTool(ForPrivateServer = true)]
    [McpServerToolType]
    public class ColorElementsTool : ToolBase
    {
        public override string ToolName => "color_elements";

        #region Parameters

        /// <summary>
        /// These fields carry the request from ColorElements to Execute and keep the last call's
        /// values until the next call overwrites them.
        /// </summary>
        private long[] m_elementIds;
        private Autodesk.Revit.DB.Color m_color;


        #endregion

        [McpServerTool(Name = "color_elements", Title = "Color Elements", ReadOnly = false), Description("Sets a color to Revit elements in the active view. " +
            "Note 1: The tool colors elements' fill, and not their lines, so for elements represented in the active view only with lines the applied color won't be visible. " +
            "Note 2: The tool can be used for any elements besides rooms - for rooms use colorRoom tool. " +
            "Example of a simple prompt to call the tool: Color all doors and windows in the active view to blue.")]
        public Dictionary<string, object> ColorElements(
            [Description("Ids of the elements to color.")] long[] elementIds,
            [Description("Color to apply to the elements.")] Autodesk.Revit.DB.Color color)
        {
            // An empty array is rejected here, so Execute never opens a transaction with nothing
            // to change.
            if (elementIds == null || elementIds.Length == 0)
            {
                throw new McpException("No elements to color.");
            }
            if (color == null)
            {
                throw new McpException("Color cannot be null.");
            }

            m_elementIds = elementIds;
            m_color = color;

            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;
                FilteredElementCollector fec = new FilteredElementCollector(doc);
                // First throws if the document has no solid fill pattern; the outer catch turns
                // that into an McpException.
                FillPatternElement filledRegionLinePattern = fec.OfClass(typeof(FillPatternElement)).Cast<FillPatternElement>().First(fpe => fpe.GetFillPattern().IsSolidFill);
                ElementId id = filledRegionLinePattern.Id;

                using (Transaction transaction = new Transaction(doc, "AI: Color Elements"))
                {
                    transaction.Start();                        
                    try
                    {
                        foreach (long elementId in m_elementIds)
                        {
                            ElementId eid = new ElementId(elementId);

                            // Starting from the element's existing overrides keeps its other view
                            // settings, such as line overrides, and changes only the fill.
                            OverrideGraphicSettings ogrs = doc.ActiveView.GetElementOverrides(eid);
                            ogrs.SetSurfaceForegroundPatternColor(m_color);
                            ogrs.SetSurfaceForegroundPatternId(id);
                            ogrs.SetSurfaceForegroundPatternVisible(true);
                            // Setting the cut pattern as well as the surface pattern makes the
                            // colour show both where the element is seen in projection and where
                            // it is cut.
                            ogrs.SetCutForegroundPatternColor(m_color);
                            ogrs.SetCutForegroundPatternId(id);
                            ogrs.SetCutForegroundPatternVisible(true);

                            doc.ActiveView.SetElementOverrides(eid, ogrs);  
                            
                            doc.Regenerate();
                            
                        }
                        transaction.Commit();
                    }
                    catch
                    {
                        // Rolling back means one bad id leaves no element in the view recoloured,
                        // not just the ones after it.
                        transaction.RollBack();
                        throw;
                    }
                }

                Dictionary<string, object> dict = new Dictionary<string, object>() { { "outcome", "The elements have been succesfully colored." } };
                return dict;
            } catch(Exception ex)
            {
                // Only the message is kept; the original exception type is lost.
                throw new McpException("An error occurred: " + ex.Message);
            }
        }

    }
}
