/*
 * Creates one pipe in the active Revit document and returns its element Id. CreatePipe stores the
 * PipeCreationInput in m_info and calls ProcessRequest, and Execute reads that field. Execute
 * resolves the pipe type, the system type and the level. It then creates a pipe between the two
 * points and may set a diameter. All of this runs in one transaction, which commits on success and
 * rolls back on any exception, so no partial pipe is left.
 */
using Autodesk.MCP.Tools.Properties;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Autodesk.MCP.Tools.Tools
{
  /// <summary>
  /// The payload for create_pipe. The points go straight into XYZ, so they are in Revit internal
  /// units (feet). A diameter of zero or less leaves the size unchanged.
  /// </summary>
  public class PipeCreationInput
  {
    public long pipeTypeId { get; set; }
    public long systemTypeId { get; set; }
    public long levelId { get; set; }
    public double startX { get; set; }
    public double startY { get; set; }
    public double startZ { get; set; }
    public double endX { get; set; }
    public double endY { get; set; }
    public double endZ { get; set; }
    public double diameter { get; set; }
  }

  [McpServerToolType]
  public class CreatePipeTool : ToolBase
  {
    PipeCreationInput m_info;
    public override string ToolName => "create_pipe";

    [McpServerTool(Name = "create_pipe"), Description("Creates a pipe in the active Revit document using the provided parameters.")]
    public Dictionary<string, object> CreatePipe([Description("Pipe creation parameters")] PipeCreationInput info)
    {
      m_info = info;
      return ProcessRequest();
    }

    public override Dictionary<string, object> Execute(UIApplication uiApp)
    {
      var doc = uiApp.ActiveUIDocument.Document;
      using (var transaction = new Transaction(doc, Properties.Resources.Transaction_CreatePipe))
      {
        transaction.Start();

        try
        {
          // Each as cast gives null when the Id is unknown or names a different kind of element.
          // The check below turns either case into one error message.
          var pipeType = doc.GetElement(new ElementId(m_info.pipeTypeId)) as PipeType;
          var systemType = doc.GetElement(new ElementId(m_info.systemTypeId)) as MEPSystemType;
          var level = doc.GetElement(new ElementId(m_info.levelId)) as Level;

          if (pipeType == null || systemType == null || level == null)
          {
            throw new Exception("Invalid type or level Id");
          }

          var startPoint = new XYZ(m_info.startX, m_info.startY, m_info.startZ);
          var endPoint = new XYZ(m_info.endX, m_info.endY, m_info.endZ);

          // The argument order matches Duct.Create: system type, pipe type, level, then the start
          // and end points.
          var pipe = Pipe.Create(doc, systemType.Id, pipeType.Id, level.Id, startPoint, endPoint);

          if (pipe == null)
          {
            throw new Exception("Failed to create pipe");
          }

          // The diameter is written only when it is positive and the parameter exists and can be
          // written; otherwise it is skipped without an error.
          if (m_info.diameter > 0)
          {
            var diameterParam = pipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
            if (diameterParam != null && !diameterParam.IsReadOnly)
            {
              diameterParam.Set(m_info.diameter);
            }
          }

          transaction.Commit();
          // The pipe Id is returned as a long under the key "pipe Id".
          return new Dictionary<string, object> { { "pipe Id", pipe.Id.Value } };
        }
        catch (Exception ex)
        {
          transaction.RollBack();
          throw new McpException("Failed to create pipe: " + ex.Message);
        }
      }
    }
  }
}
