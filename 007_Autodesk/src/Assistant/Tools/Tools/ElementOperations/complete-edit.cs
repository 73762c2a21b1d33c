/*
 * Moves or rotates sets of elements in the active document. Each tool's public method checks its
 * arguments, stores them in instance fields and calls ProcessRequest. Execute then reads those
 * fields and applies the change to each existing element inside one named transaction. It reports
 * how many of the requested ids were changed. Ids with no element are skipped without error. An
 * exception during the changes rolls back the whole transaction and returns an error result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;

namespace Autodesk.Assistant.Tools.Tools.ElementOperations
{
    /// <summary>
    /// Tool that moves an element from one location to another based on IDs and vectors.
    /// </summary>
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class MoveElementsTool : ToolBase
    {
        public override string ToolName => "moveElements";

        /// <summary>
        /// This is request state shared between MoveElements and Execute, and both fields are set
        /// together after the checks pass.
        /// </summary>
        private long[] m_elementIds;
        private double[] m_translationVector;

        [McpServerTool(
            Name = "moveElements",
            Title = "Move Elements",
            ReadOnly = false)]
        [Description("Move elements by a 3D translation vector from one location to another.")]
        public Dictionary<string, object> MoveElements(
            [Description("List of element ids to move by the translation vector.")] long[] elementIds,
            [Description("3D translation vector.")] double[] translationVector)
        {
            // The checks run before any field is assigned, so a rejected call leaves the previous
            // request's fields as they were.
            if (elementIds == null || elementIds.Length == 0)
            {
                return HandleError("Move parameters must include element IDs.");
            }

            // Exactly three components are required because Execute reads indexes 0 to 2 to build
            // the XYZ.
            if (translationVector == null || translationVector.Length != 3)
            {
                return HandleError("Translation vector must be 3 dimensional");
            }

            m_elementIds = elementIds;
            m_translationVector = translationVector;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                if (uiApp.ActiveUIDocument == null)
                {
                    return HandleError("No active document!");
                }

                Document doc = uiApp.ActiveUIDocument.Document;

                // The components go straight into an XYZ with no unit conversion, so they are
                // taken in Revit internal units.
                XYZ translationVector = new XYZ(m_translationVector[0], m_translationVector[1], m_translationVector[2]);

                using (Transaction transaction = new Transaction(doc, "Move Elements"))
                {
                    transaction.Start();
                    try
                    {
                        int totalMoved = 0;

                        foreach (long elementId in m_elementIds)
                        {
                            Element element = doc.GetElement(new ElementId(elementId));
                            // Missing ids are skipped but still counted in the total. Moving ids
                            // {1, 2, 3} when 2 is absent reports "Moved 2 of 3".
                            if (element != null)
                            {
                                ElementTransformUtils.MoveElement(doc, element.Id, translationVector);
                                totalMoved++;
                            }
                        }

                        // The transaction is committed even when nothing moved, and the outcome is
                        // then "Moved 0 of n".
                        transaction.Commit();

                        return new Dictionary<string, object>
                        {
                            {"outcome", $"Moved {totalMoved} of {m_elementIds.Length} element(s)."}
                        };
                    }
                    catch
                    {
                        // Any exception from MoveElement undoes every move made so far, and the
                        // outer catch turns the new exception into an error result.
                        transaction.RollBack();
                        throw new Exception("Failed to move elements");
                    }
                }
            }
            catch (Exception ex)
            {
                return HandleError("An error occurred: " + ex.Message);
            }
        }
    }

    /// <summary>
    /// Tool that rotates element's around specified axis and angle
    /// </summary>
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class RotateElementsTool : ToolBase
    {
        public override string ToolName => "rotateElements";

        private long[] m_elementIds;
        /// <summary>
        /// Null or empty means no origin was given, and Execute then works out a pivot for each
        /// element.
        /// </summary>
        private double[] m_axisOrigin;
        private double[] m_axisDirection;
        /// <summary>
        /// The angle is kept in degrees and converted to radians once in Execute.
        /// </summary>
        private double m_angleDegrees;

        [McpServerTool(
            Name = "rotateElements",
            Title = "Rotate Elements",
            ReadOnly = false)]
        [Description("Rotate elements in the 3D space around an axis by a given angle.")]
        public Dictionary<string, object> RotateElements(
            [Description("List of element ids to rotate.")] long[] elementIds,
            [Description("Axis origin co-ordinates (3D).")] double[] axisOrigin,
            [Description("Axis direction (3D).")] double[] axisDirection,
            [Description("Angle to rotate by in degrees.")] double degrees)
        {
            if (elementIds == null || elementIds.Length == 0)
            {
                return HandleError("Rotate parameters must include element IDs.");
            }

            // The origin is optional, so null or empty passes, but a non-empty array must have
            // exactly three values.
            if (axisOrigin != null && axisOrigin.Length != 0 && axisOrigin.Length != 3)
            {
                return HandleError("Axis origin must contain exactly three values when specified.");
            }

            // The direction has no fallback and must always have three values.
            if (axisDirection == null || axisDirection.Length != 3)
            {
                return HandleError("Axis direction must contain exactly three values.");
            }

            m_elementIds = elementIds;
            m_axisOrigin = axisOrigin;
            m_axisDirection = axisDirection;
            m_angleDegrees = degrees;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                if (uiApp.ActiveUIDocument == null)
                {
                    return HandleError("No active document!");
                }

                Document doc = uiApp.ActiveUIDocument.Document;
                // Converts degrees to radians, the unit RotateElement takes. For example, 90
                // becomes about 1.5708.
                double angleRadians = m_angleDegrees * Math.PI / 180.0;

                using (Transaction transaction = new Transaction(doc, "Rotate Elements"))
                {
                    transaction.Start();
                    try
                    {
                        int totalRotated = 0;

                        foreach (long elementId in m_elementIds)
                        {
                            Element element = doc.GetElement(new ElementId(elementId));
                            if (element != null)
                            {
                                double[] axisOriginCoords = m_axisOrigin;
                                // An all-zero origin is treated the same as a missing one. Each
                                // element then turns about its own derived pivot instead of the
                                // model origin.
                                if (axisOriginCoords == null || axisOriginCoords.Length == 0 || axisOriginCoords[0] == 0 && axisOriginCoords[1] == 0 && axisOriginCoords[2] == 0)
                                {
                                    XYZ extractedOrigin = null;

                                    // The pivot comes from the location point, else the curve
                                    // midpoint, else the centre of the model bounding box, in that
                                    // order.
                                    if (element.Location is LocationPoint locationPoint)
                                    {
                                        extractedOrigin = locationPoint.Point;
                                    }
                                    else if (element.Location is LocationCurve locationCurve)
                                    {
                                        // Normalized parameter 0.5 is the middle of the curve. For
                                        // a line from (0,0,0) to (10,0,0), it gives (5,0,0).
                                        extractedOrigin = locationCurve.Curve.Evaluate(0.5, true);
                                    }
                                    else
                                    {
                                        var bbox = element.get_BoundingBox(null);
                                        if (bbox != null)
                                        {
                                            extractedOrigin = new XYZ(
                                                (bbox.Min.X + bbox.Max.X) / 2.0,
                                                (bbox.Min.Y + bbox.Max.Y) / 2.0,
                                                (bbox.Min.Z + bbox.Max.Z) / 2.0);
                                        }
                                    }

                                    // An element with no usable location and no bounding box is
                                    // skipped and is not counted as rotated.
                                    if (extractedOrigin == null)
                                    {
                                        continue;
                                    }

                                    axisOriginCoords = new[] { extractedOrigin.X, extractedOrigin.Y, extractedOrigin.Z };
                                }

                                XYZ origin = new XYZ(axisOriginCoords[0], axisOriginCoords[1], axisOriginCoords[2]);
                                XYZ direction = new XYZ(m_axisDirection[0], m_axisDirection[1], m_axisDirection[2]);

                                // An unbound line gives an endless rotation axis through the
                                // origin along the direction.
                                Line axisLine = Line.CreateUnbound(origin, direction);

                                ElementTransformUtils.RotateElement(doc, element.Id, axisLine, angleRadians);
                                totalRotated++;
                            }
                        }

                        transaction.Commit();

                        // rotatedCount gives the count as a number. It can be lower than the
                        // requested count when ids are missing or have no pivot to derive.
                        return new Dictionary<string, object>
                        {
                            {"outcome", $"Rotated {totalRotated} of {m_elementIds.Length} element(s)."},
                            {"rotatedCount", totalRotated}
                        };
                    }
                    catch
                    {
                        // Rolls back every rotation made so far, so the document is left as it was
                        // before the call.
                        transaction.RollBack();
                        throw new Exception("Failed to rotate elements");
                    }
                }
            }
            catch (Exception ex)
            {
                return HandleError("An error occurred: " + ex.Message);
            }
        }
    }
}
