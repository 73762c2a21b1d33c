/*
 * Rotates a list of Revit elements by one angle about an axis inside a single transaction.
 * RotateElements checks the arguments and stores them in fields before calling ProcessRequest, and
 * Execute reads them back. All elements share the axis direction. The axis origin is either the
 * point given or, when none is given, each element's own center, found from its location or
 * bounding box. Any exception rolls back every rotation in the request.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;

namespace Autodesk.MCP.Tools.Tools.ElementOperations
{
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class RotateElementsTool : ToolBase
    {
        public override string ToolName => "rotate_elements";
        private long[] m_elementIds;
        private double[] m_axisOrigin;
        private double[] m_axisDirection;
        /// <summary>
        /// Kept in degrees as supplied; Execute converts it to radians once for all elements.
        /// </summary>
        private double m_angleDegrees;

        [McpServerTool(Name = "rotate_elements", Title = "Rotate Elements", ReadOnly = false)]
        [Description("Rotates elements in 3-dimensional space around given axis by given angle. " +
            "Note: Rotating elements may result in errors and/or warnings in the model, and the user has to manage them. " +
            "Example of a simple prompt to call the tool: " +
            "Rotate elements with Ids 121, 122 and 123 by 45 degrees.")]
        public Dictionary<string, object> RotateElements(
            [Description("Ids of the elements to rotate.")]
            long[] elementIds,
            [Description("Axis origin coordinates in 3-dimensional space.")]
            double[] axisOrigin,
            [Description("3-dimensional axis direction.")]
            double[] axisDirection,
            [Description("Angle to rotate by in degrees. Positive value means counterclockwise, negative means clockwise, when looking from the axis direction vector toward the origin.")]
            double degrees)
        {
            if (elementIds.Length == 0)
            {
                throw new McpException("No elements to rotate.");
            }
            // The origin is optional: null and an empty array are both accepted, but a non-empty
            // array must have exactly three values.
            if (axisOrigin != null && axisOrigin.Length != 0 && axisOrigin.Length != 3)
            {
                throw new McpException("Axis origin must contain exactly three values when specified.");
            }
            if (axisDirection == null || axisDirection.Length != 3)
            {
                throw new McpException("Axis direction must contain exactly three values.");
            }
            m_elementIds = elementIds;
            m_axisOrigin = axisOrigin;
            m_axisDirection = axisDirection;
            m_angleDegrees = degrees;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            if (uiApp.ActiveUIDocument == null)
            {
                throw new McpException("No active document has been found.");
            }
            Document doc = uiApp.ActiveUIDocument.Document;
            // RotateElement takes radians; for example, 45 degrees becomes 45 × π / 180 ≈ 0.7854.
            double angleRadians = m_angleDegrees * Math.PI / 180.0;
            using (Transaction tx = new Transaction(doc, Properties.Resources.Transaction_RotateElements))
            {
                tx.Start();

                try
                {
                    int rotatedCount = 0;
                    foreach (long id in m_elementIds)
                    {
                        Element element = doc.GetElement(new ElementId(id));
                        if (element == null)
                        {
                            continue;
                        }

                        // Only this local copy is replaced when a center is used, so m_axisOrigin
                        // stays unchanged and each element gets its own center.
                        double[] origin = m_axisOrigin;

                        // Without an explicit origin, rotate each element around its own center
                        if (origin == null || origin.Length == 0 || (origin[0] == 0.0 && origin[1] == 0.0 && origin[2] == 0.0))
                        {
                            // An origin of exactly (0, 0, 0) also counts as unspecified, so an
                            // axis through the model origin cannot be requested. The center comes
                            // from the location point, else the curve midpoint, else the
                            // bounding-box center.
                            XYZ center = null;
                            if (element.Location is LocationPoint locationPoint)
                            {
                                center = locationPoint.Point;
                            }
                            else if (element.Location is LocationCurve locationCurve)
                            {
                                // Parameter 0.5 with normalized set to true gives the parametric
                                // midpoint; for example, a line from (0,0,0) to (10,0,0) gives
                                // (5,0,0).
                                center = locationCurve.Curve.Evaluate(0.5, true);
                            }
                            else
                            {
                                // A null view asks for the model bounding box; its center is the
                                // average of Min and Max on each axis.
                                BoundingBoxXYZ bb = element.get_BoundingBox(null);
                                if (bb != null)
                                {
                                    center = new XYZ((bb.Min.X + bb.Max.X) / 2.0, (bb.Min.Y + bb.Max.Y) / 2.0, (bb.Min.Z + bb.Max.Z) / 2.0);
                                }
                            }

                            if (center == null)
                            {
                                // Elements with neither a location nor a bounding box are skipped
                                // and not counted, so the outcome shows fewer rotated than
                                // requested.
                                continue;
                            }
                            origin = new double[] { center.X, center.Y, center.Z };
                        }

                        XYZ axisOrigin = new XYZ(origin[0], origin[1], origin[2]);
                        XYZ axisDirection = new XYZ(m_axisDirection[0], m_axisDirection[1], m_axisDirection[2]);
                        Line axis = Line.CreateUnbound(axisOrigin, axisDirection);
                        ElementTransformUtils.RotateElement(doc, element.Id, axis, angleRadians);
                        rotatedCount++;
                    }

                    tx.Commit();

                    return new Dictionary<string, object>
                    {
                        { "outcome", $"Rotated {rotatedCount} of {m_elementIds.Length} element(s)." }
                    };
                }
                catch
                {
                    // Any exception undoes all rotations in this request and is replaced by a
                    // generic message.
                    tx.RollBack();
                    throw new McpException("Failed to rotate elements.");
                }
            }
        }
    }
}
