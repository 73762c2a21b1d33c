/*
 * Creates one electrical conduit in the active Revit document and returns its element Id.
 * CreateConduit only stores the input in m_info and calls ProcessRequest; Execute reads that
 * field, so it must be set first. Execute resolves the type and level, draws the conduit between
 * two points and may change its diameter, all in one transaction that commits on success and rolls
 * back on any exception.
 */
using Autodesk.MCP.Tools.Properties;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Autodesk.MCP.Tools.Tools
{
  [McpServerToolType]
  public class CreateConduitTool : ToolBase
  {
    ConduitCreationInput m_info;
    public override string ToolName => "create_conduit";

    [McpServerTool(Name = "create_conduit"), Description("Creates an electrical conduit in the active Revit document using the provided parameters.")]
    public Dictionary<string, object> CreateConduit([Description("Conduit creation parameters")] ConduitCreationInput info)
    {
      m_info = info;
      return ProcessRequest();
    }

    public override Dictionary<string, object> Execute(UIApplication uiApp)
    {
      var doc = uiApp.ActiveUIDocument.Document;
      using (var transaction = new Transaction(doc, Properties.Resources.Transaction_CreateConduit))
      {
        transaction.Start();

        try
        {
          var conduitType = doc.GetElement(new ElementId(m_info.conduitTypeId)) as ConduitType;
          var level = doc.GetElement(new ElementId(m_info.levelId)) as Level;

          // An Id that names an element of some other class also becomes null through the as cast,
          // so it fails the same way as a missing Id, e.g. "Failed to create conduit: Invalid type
          // or level Id".
          if (conduitType == null || level == null)
          {
            throw new Exception("Invalid type or level Id");
          }

          var startPoint = new XYZ(m_info.startX, m_info.startY, m_info.startZ);
          var endPoint = new XYZ(m_info.endX, m_info.endY, m_info.endZ);

          var conduit = Conduit.Create(doc, conduitType.Id, startPoint, endPoint, level.Id);

          if (conduit == null)
          {
            throw new Exception("Failed to create conduit");
          }

          // Zero or a negative value keeps the size Conduit.Create gave. A missing or read-only
          // parameter is skipped without an error.
          if (m_info.diameter > 0)
          {
            var diameterParam = conduit.get_Parameter(BuiltInParameter.RBS_CONDUIT_DIAMETER_PARAM);
            if (diameterParam != null && !diameterParam.IsReadOnly)
            {
              diameterParam.Set(m_info.diameter);
            }
          }

          transaction.Commit();
          return new Dictionary<string, object> { { "conduit Id", conduit.Id.Value } };
        }
        catch (Exception ex)
        {
          transaction.RollBack();
          throw new McpException("Failed to create conduit: " + ex.Message);
        }
      }
    }
  }
}
