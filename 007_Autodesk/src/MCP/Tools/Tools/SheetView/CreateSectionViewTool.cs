/*
 * Creates one section view from an axis-aligned box in model coordinates plus a horizontal
 * direction angle. CreateSectionView rejects degenerate boxes and non-positive depth before the
 * model is touched, stores the values in fields and calls ProcessRequest, and Execute reads only
 * those fields. Execute builds a local frame centred on the box's XY midpoint at its bottom
 * elevation. It sizes a section box from the plan diagonal, the height and the depth, and creates
 * the view in one transaction. The new view's id is returned, and any failure rolls back and is
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;

namespace Autodesk.MCP.Tools.Tools.SheetView
{
    [McpServerToolType, RevitMCPTool(ForPrivateServer = true)]
    public class CreateSectionViewTool : ToolBase
    {
        /// <summary>
        /// These nine fields carry the arguments from CreateSectionView to Execute. Each call
        /// overwrites all of them, and m_viewName and m_depth go back to null when they are
        /// omitted.
        /// </summary>
        private double m_minX;
        private double m_minY;
        private double m_minZ;
        private double m_maxX;
        private double m_maxY;
        private double m_maxZ;
        private double m_viewDirectionAngle;
        private string m_viewName;
        private double? m_depth;

        #region IRevitMCPMCPTool Members

        public override string ToolName => "create_section_view";
        [McpServerTool(Name = "create_section_view", Title = "Create Section View", ReadOnly = false),
         Description("Creates a section view for the specified bounding box. The new view's Id is returned. Example of a simple prompt to call the tool: Create a section view with min X = 10, max X = 50, min Y = 20, max Y = 60, min Z = 10 and max Z = 120, looking West, name it Staircase Section.")]
        public Dictionary<string, object> CreateSectionView(
            [Description("Minimum X coordinate of the bounding box.")] double minX,
            [Description("Minimum Y coordinate of the bounding box.")] double minY,
            [Description("Minimum Z coordinate (elevation) of the bounding box.")] double minZ,
            [Description("Maximum X coordinate of the bounding box.")] double maxX,
            [Description("Maximum Y coordinate of the bounding box.")] double maxY,
            [Description("Maximum Z coordinate (elevation) of the bounding box.")] double maxZ,
            [Description("View direction angle in degrees (0° = looking North/+Y, 90° = looking West/-X, 180° = looking South/-Y, 270° = looking East/+X)")] double viewDirectionAngle,
            [Description("(optional) Custom name for the section view. If not provided, a name with the timestamp is generated.")] string viewName = null,
            [Description("(optional) Depth of the section view (how far it can see into the model). If not provided, defaults to the width of the bounding box.")] double? depth = null)
        {
            // The checks run in order and only the first failing one is reported. Equal min and
            // max count as invalid, so a flat box is rejected. depth is only checked when given,
            // and zero is rejected.
            if (maxX <= minX)
            {
                throw new McpException("Argument exception: maxX must be greater than minX.");
            }
            else if (maxY <= minY)
            {
                throw new McpException("Argument exception: maxY must be greater than minY.");
            }
            else if (maxZ <= minZ)
            {
                throw new McpException("Argument exception: maxZ must be greater than minZ.");
            }
            else if (depth != null && depth <= 0)
            {
                throw new McpException("Argument exception: depth must be greater than 0 if specified.");
            }

            m_minX = minX;
            m_minY = minY;
            m_minZ = minZ;
            m_maxX = maxX;
            m_maxY = maxY;
            m_maxZ = maxZ;
            m_viewDirectionAngle = viewDirectionAngle;
            m_viewName = viewName;
            m_depth = depth;

            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            var doc = uiApp.ActiveUIDocument.Document;
            // Get the section view family type
            var sectionViewFamilyType = new FilteredElementCollector(doc)
                .OfClass(typeof(ViewFamilyType))
                .Cast<ViewFamilyType>()
                .FirstOrDefault(vft => vft.ViewFamily == ViewFamily.Section);

            // The first Section view family type found is used; without one the exception is
            // thrown before the transaction starts, so the model is untouched.
            if (sectionViewFamilyType == null)
            {
                throw new Exception("No Section ViewFamilyType found.");
            }

            using (Transaction trans = new Transaction(doc, Properties.Resources.Transaction_CreateSectionView))
            {
                trans.Start();

                try
                {
                    // Convert angle from degrees to radians
                    double angleRadians = m_viewDirectionAngle * Math.PI / 180.0;

                    // Calculate the center point of the bounding box
                    double centerX = (m_minX + m_maxX) / 2.0;
                    // Only X and Y are centred; the origin sits at minZ and the box extends upward
                    // from there.
                    double centerY = (m_minY + m_maxY) / 2.0;

                    // Create transformation matrix
                    Transform transform = Transform.Identity;
                    transform.Origin = new XYZ(centerX, centerY, m_minZ);

                    // Calculate view direction vector based on angle
                    // 0° = North (+Y), 90° = West (-X), 180° = South (-Y), 270° = East (+X)
                    XYZ viewDirection = new XYZ(
                        Math.Cos(angleRadians),
                        Math.Sin(angleRadians),
                        0
                    );

                    // Set the transform's basis vectors
                    transform.BasisX = viewDirection.Normalize();
                    transform.BasisY = new XYZ(0, 0, 1); // Z direction for vertical extent
                    // BasisZ equals BasisX cross BasisY for every angle: (cos a, sin a, 0) × (0,
                    // 0, 1) = (sin a, -cos a, 0). The three axes therefore form a right-handed
                    // orthonormal frame. At 0 degrees BasisX is (1,0,0), BasisY is up and BasisZ
                    // is (0,-1,0).
                    transform.BasisZ = new XYZ(
                        Math.Sin(angleRadians),
                        -Math.Cos(angleRadians),
                        0
                    ).Normalize();

                    // Create bounding box
                    BoundingBoxXYZ boundingBox = new BoundingBoxXYZ();
                    // The width is the plan diagonal of the box, which is at least as long as the
                    // footprint measured along any horizontal direction. Example: X 10..50 and Y
                    // 20..60 give sqrt(40² + 40²) ≈ 56.57. With Z 10..120 the height is 110, and
                    // with no depth given the depth is also 56.57.
                    double horizontalWidth = Math.Sqrt(Math.Pow(m_maxX - m_minX, 2) + Math.Pow(m_maxY - m_minY, 2));
                    double height = m_maxZ - m_minZ;
                    double effectiveDepth = m_depth ?? horizontalWidth; // Use provided depth or default to horizontal width

                    // With the example numbers, local X runs from -28.28 to 28.28 around the
                    // origin, local Y from 0 to 110 above minZ, and local Z from 0 to the depth.
                    boundingBox.Min = new XYZ(-horizontalWidth / 2, 0, 0);       // Centered horizontally
                    boundingBox.Max = new XYZ(horizontalWidth / 2, height, effectiveDepth);
                    boundingBox.Transform = transform;

                    // Create the section view
                    ViewSection sectionView = ViewSection.CreateSection(doc, sectionViewFamilyType.Id, boundingBox);

                    // Set the view name
                    if (string.IsNullOrEmpty(m_viewName))
                    {
                        // The generated name uses the local time to the second, with dashes in the
                        // time part. Two unnamed sections made in the same second get the same
                        // name; since view names must be unique, the setter then throws and the
                        // transaction rolls back.
                        sectionView.Name = $"Section - {DateTime.Now:yyyy-MM-dd HH-mm-ss}";
                    }
                    else
                    {
                        sectionView.Name = m_viewName;
                    }

                    trans.Commit();

                    var result = new Dictionary<string, object>()
                    {
                        { "createdViewId", sectionView.Id.ToString() }
                    };

                    return result;
                }
                catch (Exception ex)
                {
                    // Rollback removes the created view, and the rethrown Exception keeps only the
                    // original message text.
                    trans.RollBack();
                    throw new Exception("Failed to create a Section View: " + ex.Message);
                }
            }
        }

        #endregion
    }
}
