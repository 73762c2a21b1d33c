/*
 * Lays out a rectangular set of structural grids across a bounding box in the active document.
 * CreateGridSystem saves the pattern, the spacings and the extents in fields, and Execute reads
 * them. Execute checks the extents and spacings before it opens a transaction. It then creates one
 * vertical grid for each X step and one horizontal grid for each Y step, all at elevation zero. If
 * any grid fails, every grid is rolled back.
 */
using Autodesk.MCP.Tools.Properties;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Autodesk.MCP.Tools.Tools
{
  [McpServerToolType]
  public class CreateGridSystemTool : ToolBase
  {
    string m_gridPattern;
    double m_spacingX;
    double m_spacingY;
    double[] m_extents;
    public override string ToolName => "create_grid_system";

    [McpServerTool(Name = "create_grid_system"), Description("Create systematic structural grid layouts for building coordination.")]
    public Dictionary<string, object> CreateGridSystem(
        [Description("Grid pattern: Rectangular, Custom")] string gridPattern,
        [Description("Grid spacing in X direction (feet)")] double spacingX,
        [Description("Grid spacing in Y direction (feet)")] double spacingY,
        [Description("Grid extents array [minX, minY, maxX, maxY] in feet")] double[] extents)
    {
      m_gridPattern = gridPattern ?? "Rectangular";
      m_spacingX = spacingX;
      m_spacingY = spacingY;
      m_extents = extents ?? Array.Empty<double>();
      return ProcessRequest();
    }

    public override Dictionary<string, object> Execute(UIApplication uiApp)
    {
      var doc = uiApp.ActiveUIDocument.Document;

      if (m_extents == null || m_extents.Length < 4)
      {
        throw new McpException("Extents must be [minX, minY, maxX, maxY]");
      }

      // The negated comparisons also reject NaN as well as zero and negative values. Zero would
      // otherwise make the loops below run forever.
      if (!(m_spacingX > 0) || !(m_spacingY > 0))
      {
        throw new McpException("Grid spacing must be greater than zero");
      }

      // Only the first four entries are used; any extra entries are ignored.
      var minX = m_extents[0];
      var minY = m_extents[1];
      var maxX = m_extents[2];
      var maxY = m_extents[3];

      using (var transaction = new Transaction(doc, Properties.Resources.Transaction_CreateGridSystem))
      {
        transaction.Start();

        try
        {
          // The 1e-6 tolerance keeps the last line when repeated additions fall just short of the
          // maximum. Example: minX 0, maxX 60 and spacing 20 give grids at 0, 20, 40 and 60. If
          // minX is greater than maxX, no vertical grids are made.
          for (double x = minX; x <= maxX + 1e-6; x += m_spacingX)
          {
            var line = Line.CreateBound(new XYZ(x, minY, 0), new XYZ(x, maxY, 0));
            Grid.Create(doc, line);
          }

          for (double y = minY; y <= maxY + 1e-6; y += m_spacingY)
          {
            // When minX equals maxX this line has zero length, so CreateBound throws and every
            // grid is rolled back.
            var line = Line.CreateBound(new XYZ(minX, y, 0), new XYZ(maxX, y, 0));
            Grid.Create(doc, line);
          }

          transaction.Commit();
        }
        catch (Exception ex)
        {
          transaction.RollBack();
          throw new McpException("Failed to create grid system: " + ex.Message);
        }
      }

      return new Dictionary<string, object>
      {
        { "status", "Success" }
      };
    }
  }
}
