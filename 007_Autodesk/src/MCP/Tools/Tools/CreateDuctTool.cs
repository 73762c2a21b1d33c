/*
 * Creates one duct in the active Revit document from a DuctCreationInput and returns its element
 * Id. CreateDuct stores the input in m_info before calling ProcessRequest, and Execute reads that
 * field. Execute resolves three Ids (duct type, system type, level), creates the duct between the
 * start and end points, and may then override width and height. All of this runs in one
 * transaction, so a failure at any step leaves no duct behind.
 */
using Autodesk.MCP.Tools.Properties;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Autodesk.MCP.Tools.Tools
{
  /// <summary>
  /// The payload for create_duct. The coordinates are used directly as XYZ values, which Revit
  /// reads in its internal units (feet). Width or height of zero or less means the duct keeps its
  /// size.
  /// </summary>
  public class DuctCreationInput
  {
    public long ductTypeId { get; set; }
    public long systemTypeId { get; set; }
    public long levelId { get; set; }
    public double startX { get; set; }
    public double startY { get; set; }
    public double startZ { get; set; }
    public double endX { get; set; }
    public double endY { get; set; }
    public double endZ { get; set; }
    public double width { get; set; }
    public double height { get; set; }
  }

  [McpServerToolType]
  public class CreateDuctTool : ToolBase
  {
    DuctCreationInput m_info;
    public override string ToolName => "create_duct";

    [McpServerTool(Name = "create_duct"), Description("Creates a duct in the active Revit document using the provided parameters.")]
    public Dictionary<string, object> CreateDuct([Description("Duct creation parameters")] DuctCreationInput info)
    {
      m_info = info;
      return ProcessRequest();
    }

    public override Dictionary<string, object> Execute(UIApplication uiApp)
    {
      var doc = uiApp.ActiveUIDocument.Document;
      using (var transaction = new Transaction(doc, Properties.Resources.Transaction_CreateDuct))
      {
        transaction.Start();

        try
        {
          // Each lookup uses an as cast. An Id that is unknown, or that belongs to another element
          // class, gives null and is rejected by the check below.
          var ductType = doc.GetElement(new ElementId(m_info.ductTypeId)) as DuctType;
          var systemType = doc.GetElement(new ElementId(m_info.systemTypeId)) as MEPSystemType;
          var level = doc.GetElement(new ElementId(m_info.levelId)) as Level;

          if (ductType == null || systemType == null || level == null)
          {
            throw new Exception("Invalid type or level Id");
          }

          var startPoint = new XYZ(m_info.startX, m_info.startY, m_info.startZ);
          var endPoint = new XYZ(m_info.endX, m_info.endY, m_info.endZ);

          // Duct.Create takes the system type before the duct type, and the level before the
          // points. This order differs from Conduit.Create, which takes the type, then the points,
          // then the level.
          var duct = Duct.Create(doc, systemType.Id, ductType.Id, level.Id, startPoint, endPoint);

          if (duct == null)
          {
            throw new Exception("Failed to create duct");
          }

          // Width and height are applied separately. If the created duct has no writable width or
          // height parameter, that value is skipped without an error.
          if (m_info.width > 0)
          {
            var widthParam = duct.get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM);
            if (widthParam != null && !widthParam.IsReadOnly)
            {
              widthParam.Set(m_info.width);
            }
          }

          if (m_info.height > 0)
          {
            var heightParam = duct.get_Parameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM);
            if (heightParam != null && !heightParam.IsReadOnly)
            {
              heightParam.Set(m_info.height);
            }
          }

          transaction.Commit();
          return new Dictionary<string, object> { { "duct Id", duct.Id.Value } };
        }
        catch (Exception ex)
        {
          transaction.RollBack();
          throw new McpException("Failed to create duct: " + ex.Message);
        }
      }
    }
  }
}
