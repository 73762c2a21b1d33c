/*
 * Lays out a rectangular set of Revit grid lines at elevation zero across the given extents.
 * CreateGridSystem stores the arguments in fields, replacing null pattern and null extents with
 * defaults. Execute validates extents and spacings, then in one transaction creates a line of
 * constant X at every X step and a line of constant Y at every Y step. Any failed grid rolls back
 * every grid made so far.
 */
using ModelContextProtocol.Server;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Newtonsoft.Json.Linq;
using UserInterfaceUtility.Framework;

namespace Autodesk.Assistant.Tools.Tools
{
    [McpServerToolType()]
    public class CreateGridSystemTool : ToolBase
    {
        private string m_gridPattern;
        private double m_spacingX;
        private double m_spacingY;
        /// <summary>
        /// Only the first four entries are read; any extra values are ignored.
        /// </summary>
        private double[] m_extents;

        public override string ToolName => "createGridSystem";

        /// <summary>
        /// Create grid systems for building coordination.
        /// </summary>
        [McpServerTool(Name = "createGridSystem"), Description("Create systematic structural grid layouts for building coordination.")]
        public Dictionary<string, object> CreateGridSystem(
            [Description("Grid pattern: Rectangular, Custom")]string gridPattern,
            [Description("Grid spacing in X direction (feet)")]double spacingX,
            [Description("Grid spacing in Y direction (feet)")]double spacingY,
            [Description("Grid extents array [minX, minY, maxX, maxY] in feet")]double[] extents)
        {
            m_gridPattern = gridPattern ?? "Rectangular";
            m_spacingX = spacingX;
            m_spacingY = spacingY;
            // Turning null into an empty array makes Execute fail with the extents message rather
            // than a null dereference.
            m_extents = extents ?? Array.Empty<double>();
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;

                if (m_extents == null || m_extents.Length < 4)
                {
                    throw new Exception("Extents must be [minX, minY, maxX, maxY]");
                }

                // Written as !(> 0) so NaN is rejected along with zero and negatives; any of these
                // would keep the loops below from ever advancing past the end.
                if (!(m_spacingX > 0) || !(m_spacingY > 0))
                {
                    throw new Exception("Spacing must be greater than zero");
                }

                double minX = m_extents[0];
                double minY = m_extents[1];
                double maxX = m_extents[2];
                double maxY = m_extents[3];

                using (Transaction tx = new Transaction(doc, "Create Grid System"))
                {
                    tx.Start();
                    try
                    {
                        // X lines (i.e., vertical lines in plan along Y)
                        for (double x = minX; x <= maxX + 1e-6; x += m_spacingX)
                        {
                            // Example: minX 0, maxX 30, spacing 10 gives lines at 0, 10, 20 and
                            // 30; the 1e-6 slack keeps the last line when repeated addition lands
                            // just above maxX. With spacing 10 over 0 to 25, lines stop at 20.
                            XYZ p1 = new XYZ(x, minY, 0);
                            XYZ p2 = new XYZ(x, maxY, 0);
                            // If minY equals maxY the line has zero length and CreateBound throws,
                            // which rolls back the whole set.
                            Line line = Line.CreateBound(p1, p2);
                            Grid.Create(doc, line);
                        }

                        // Y lines
                        for (double y = minY; y <= maxY + 1e-6; y += m_spacingY)
                        {
                            // Each Y line spans the full X range, so the two sets cross at every
                            // step intersection.
                            XYZ p1 = new XYZ(minX, y, 0);
                            XYZ p2 = new XYZ(maxX, y, 0);
                            Line line = Line.CreateBound(p1, p2);
                            Grid.Create(doc, line);
                        }

                        tx.Commit();
                    }
                    catch (Exception ex)
                    {
                        tx.RollBack();
                        throw new Exception($"Failed to create grid system: {ex.Message}");
                    }
                }

                // Only a status is returned; ids of the created grids are not reported.
                return new Dictionary<string, object>() { { "status", "Success" } };
            }
            catch (Exception ex)
            {
                return HandleError("An error occurred: " + ex.Message);
            }
        }
    }
}
