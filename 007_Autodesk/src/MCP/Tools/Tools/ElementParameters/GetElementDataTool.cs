/*
 * Reads data about a list of Revit elements and returns it grouped per element, with no
 * transaction because nothing is changed. GetElementData fills in default output options,
 * validates them and stores ids and options in fields before calling ProcessRequest. Execute then
 * passes each id to GetOneElementData. GetOneElementData records only the sections the options
 * enable into one shared ElementDataStatusTracker, each under a fixed key. CreateParameterInfos
 * picks parameters according to ParametersOutputType, and grids can also report geometry derived
 * from their line. Two static helpers read the InstanceParameters and BoundingBox slots back out
 * of the tracker's result object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autodesk.MCP.Tools.Models;
using Autodesk.MCP.Tools.Tools.Inquiry;
using Autodesk.MCP.Tools.Tools.ReadModel.Model;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;
using Newtonsoft.Json;

namespace Autodesk.MCP.Tools.Tools.ElementParameters
{
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true, ForPublicServer = true)]
    public class GetElementDataTool : ToolBase
    {
        public override string ToolName => "get_element_data";
        private List<long> m_elementIds;
        private GetElementDataToolOutputOptions m_outputOptions;

        [McpServerTool(Name = "get_element_data", Title = "Get Element Data", ReadOnly = true)]
        [Description("Gets comprehensive parameters information for elements. " +
            "Example of a simple prompt to call the tool: " +
            "For elements with Ids 121, 122 and 123 list names, levels, classes, families and bounding boxes.")]
        public Dictionary<string, object> GetElementData(
            [Description("Id of the elements to get parameters information for.")]
            IList<long> elementIds,
            [Description("(optional) Output options controlling which element data to include. If not provided, only BasicElementInfo will be returned.")]
            GetElementDataToolOutputOptions outputOptions = null
            )
        {
            if (elementIds == null || elementIds.Count == 0)
            {
                throw new McpException("No elements to get information for.");
            }
            // The ids are copied into a list, and missing options default to BasicElementInfo
            // only. Validate runs here, so bad options fail before any document access.
            m_elementIds = elementIds.ToList();
            m_outputOptions = outputOptions ?? new GetElementDataToolOutputOptions { BasicElementInfo = true };
            m_outputOptions.Validate();
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            if (uiApp.ActiveUIDocument == null)
            {
                throw new McpException("No active document.");
            }
            Document doc = uiApp.ActiveUIDocument.Document;
            // One tracker collects data and errors for every id, and addResults writes them into
            // the reply at the end.
            var statusTracker = new ElementDataStatusTracker();

            foreach (var id in m_elementIds)
            {
                GetOneElementData(doc, id, statusTracker);
            }

            Dictionary<string, object> result = new Dictionary<string, object>();
            statusTracker.addResults(result, 5);
            return result;
        }

        /// <summary>
        /// Looks up the results produced by an ElementDataStatusTracker
        /// and returns the InstanceParameters of a given element id.
        /// </summary>
        /// <param name="resultsObj">The results object produced by an ElementDataStatusTracker.</param>
        /// <param name="elementId">The numeric element id to search for.</param>
        /// <returns>The list of parameter infos if found, otherwise null.</returns>
        public static List<ElementParameterInfo> GetElementParameterInfosFromResults(object resultsObj, long elementId)
        {
            // The slot name must match the key that GetOneElementData passes to recordData. The as
            // cast gives null when the slot is missing or holds another type.
            return ElementDataStatusTracker.findElementSlotInResults(resultsObj, elementId, "InstanceParameters") as List<ElementParameterInfo>;
        }

        public static BoundingBoxInfo GetBoundingBoxFromResults(object resultsObj, long elementId)
        {
            // Same lookup for the BoundingBox slot, which can itself hold null for an element with
            // no bounding box.
            return ElementDataStatusTracker.findElementSlotInResults(resultsObj, elementId, "BoundingBox") as BoundingBoxInfo;
        }

        private void GetOneElementData(Document doc, long elementId, ElementDataStatusTracker statusTracker)
        {
            Element element = doc.GetElement(new ElementId(elementId));
            // A missing element records one error and no data sections.
            if (element == null)
            {
                statusTracker.recordError("Element not found", elementId);
                return;
            }

            // Basic element info
            if (m_outputOptions.BasicElementInfo)
            {
                BasicElementInfo elementInfo = new BasicElementInfo(element);
                statusTracker.recordData("BasicElementInfo", elementInfo, elementId);
            }

            // Element class
            if (m_outputOptions.ElementClass)
            {
                var elementClass = element.GetType().Name;
                statusTracker.recordData("ElementClass", elementClass, elementId);
            }

            // Bounding box
            if (m_outputOptions.BoundingBox)
            {
                BoundingBoxInfo boundingBoxInfo = null;
                // A null view asks for the model bounding box; when there is none, a null entry is
                // still recorded under the key.
                BoundingBoxXYZ bb = element.get_BoundingBox(null);
                if (bb != null)
                {
                    boundingBoxInfo = new BoundingBoxInfo(bb);
                }
                statusTracker.recordData("BoundingBox", boundingBoxInfo, elementId);
            }

            // Instance parameters
            if (m_outputOptions.ParametersOutputType != ParametersOutputType.None)
            {
                // Reached for KeyParameters, SpecificParameters and AllParameters; None skips this
                // section.
                List<ElementParameterInfo> parameterInfos = CreateParameterInfos(element);
                statusTracker.recordData("InstanceParameters", parameterInfos, elementId);
            }

            // Grid geometry
            if (m_outputOptions.GridGeometry && element is Grid grid)
            {
                Curve curve = grid.Curve;
                GridGeometryInfo gridGeometry = null;
                // Only straight grids get geometry; for any other curve type gridGeometry stays
                // null and null is recorded.
                if (curve is Line line)
                {
                    XYZ start = line.GetEndPoint(0);
                    XYZ end = line.GetEndPoint(1);

                    // Handle degenerate case where both endpoints are the same
                    if (start.IsAlmostEqualTo(end))
                    {
                        // The early return skips nothing else because grid geometry is the last
                        // section recorded.
                        statusTracker.recordData<GridGeometryInfo>("GridGeometry", null, elementId);
                        return;
                    }

                    // Calculate derived properties
                    XYZ midPoint = (start + end) * 0.5;
                    // For example, a grid from (0,0,0) to (10,0,0) gives midpoint (5,0,0),
                    // direction (1,0,0) and Length 10.
                    XYZ direction = (end - start).Normalize();

                    // Calculate plane normal as cross product of XYZ.BasisZ and direction
                    XYZ planeNormal = XYZ.BasisZ.CrossProduct(direction);
                    // Z × direction is horizontal and at right angles to the grid: direction
                    // (1,0,0) gives (0,1,0), and (0,1,0) gives (-1,0,0). It is zero only when the
                    // grid runs along Z.
                    if (planeNormal.IsZeroLength())
                    {
                        // Grid is vertical (parallel to Z), use BasisX as plane normal
                        planeNormal = XYZ.BasisX;
                    }
                    else
                    {
                        planeNormal = planeNormal.Normalize();
                    }

                    gridGeometry = new GridGeometryInfo
                    {
                        GridName = grid.Name,
                        CurveType = curve.GetType().Name,
                        StartPoint = start,
                        EndPoint = end,
                        Length = curve.Length,
                        Direction = direction,
                        MidPoint = midPoint,
                        PlaneNormal = planeNormal
                    };
                }

                statusTracker.recordData("GridGeometry", gridGeometry, elementId);
            }
        }

        private List<ElementParameterInfo> CreateParameterInfos(Element element)
        {
            // KeyParameters starts from the helper's reduced set. SpecificParameters and
            // AllParameters both start from every parameter of the element, and SpecificParameters
            // then filters by identifier.
            bool keyParametersOnly = m_outputOptions.ParametersOutputType == ParametersOutputType.KeyParameters;
            switch(m_outputOptions.ParametersOutputType)
            {
                case ParametersOutputType.KeyParameters:
                case ParametersOutputType.SpecificParameters:
                case ParametersOutputType.AllParameters:
                    {
                        ParameterSet parameters = keyParametersOnly ? ElementParameterToolHelper.GetKeyParams(element) : element.Parameters;
                        List<ElementParameterInfo> parameterInfos = new List<ElementParameterInfo>();

                        // Loop through all instance parameters
                        foreach (Parameter parameter in parameters)
                        {
                            // Skip if parameter is invalid
                            if (parameter.Definition == null)
                            {
                                // Parameters without a definition have no name to report, so they
                                // are skipped.
                                continue;
                            }

                            if (m_outputOptions.ParametersOutputType != ParametersOutputType.SpecificParameters || MatchesAnyRequestedParameterIdentifier(parameter))
                            {
                                ElementParameterInfo paramInfo = CreateParameterInfo(parameter);
                                // CreateParameterInfo returns null for a parameter that threw
                                // while being read, so that parameter is left out and the rest of
                                // the element is still reported.
                                if (paramInfo != null)
                                {
                                    parameterInfos.Add(paramInfo);
                                }
                            }
                        }
                        return parameterInfos;
                    }
                default:
                    // None never reaches here because GetOneElementData checks it first; any other
                    // unlisted value throws.
                    throw new McpException($"invalid ParametersOutputType: {m_outputOptions.ParametersOutputType}");
            }
        }

        private bool MatchesAnyRequestedParameterIdentifier(Parameter parameter)
        {
            // Returns on the first identifier that matches; an empty identifier list matches
            // nothing and gives an empty parameter list.
            foreach (var identifier in m_outputOptions.SpecificParameterIdentifiers)
            {
                if (identifier.Matches(parameter))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Creates an element parameter info object from parameter.
        /// </summary>
        private ElementParameterInfo CreateParameterInfo(Parameter parameter)
        {
            try
            {
                // Guid is filled only for shared parameters. Value and DisplayValue come from two
                // separate helper calls.
                return new ElementParameterInfo
                {
                    Name = parameter.Definition.Name,
                    BuiltInParam = ElementParameterToolHelper.GetBuiltInParam(parameter),
                    Guid = parameter.IsShared ? parameter.GUID.ToString() : null,
                    Value = ElementParameterToolHelper.GetParameterValueString(parameter),
                    DisplayValue = ElementParameterToolHelper.GetFormattedParameterValue(parameter),
                    StorageType = parameter.StorageType.ToString(),
                    IsReadOnly = parameter.IsReadOnly,
                    IsShared = parameter.IsShared,
                };
            }
            catch
            {
                // If we can't process this parameter, skip it
                return null;
            }
        }
    }
}
