/*
 * Creates one pipe in the active Revit document. CreatePipe stores its input in m_info and calls
 * ProcessRequest. Execute reads that field and, inside one transaction, resolves the pipe type,
 * system type and level, creates the pipe between the two points, sets its diameter when given,
 * and commits. A failure inside the transaction rolls it back and is rethrown with a prefix, which
 * the outer catch returns through HandleError.
 */
using ModelContextProtocol.Server;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Newtonsoft.Json.Linq;
using UserInterfaceUtility.Framework;

namespace Autodesk.Assistant.Tools.Tools
{
    /// <summary>
    /// Coordinates and diameter reach Revit unchanged, so they must be in internal units (feet).
    /// </summary>
    public class PipeCreationInput
    {
        public long pipeTypeId { get; set; }
        /// <summary>
        /// Must resolve to an MEPSystemType, which is passed to Pipe.Create ahead of the pipe type.
        /// </summary>
        public long systemTypeId { get; set; }
        public long levelId { get; set; }
        public double startX { get; set; }
        public double startY { get; set; }
        public double startZ { get; set; }
        public double endX { get; set; }
        public double endY { get; set; }
        public double endZ { get; set; }
        /// <summary>
        /// Applied only when above zero; e.g. 0.5 means a six-inch diameter in feet, while 0 keeps
        /// the default size.
        /// </summary>
        public double diameter { get; set; }
    }

    [McpServerToolType()]
    public class CreatePipeTool : ToolBase
    {
        /// <summary>
        /// Latest request only; CreatePipe sets it before Execute reads it.
        /// </summary>
        private PipeCreationInput m_info;

        public override string ToolName => "createPipe";

        /// <summary>
        /// Create a pipe in the Revit document.
        /// </summary>
        [McpServerTool(Name = "createPipe"), Description("Creates a pipe in the active Revit document using the provided parameters.")]
        public Dictionary<string, object> CreatePipe([Description("Pipe creation parameters")]PipeCreationInput info)
        {
            m_info = info;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;

                using (Transaction tx = new Transaction(doc, "Create Pipe"))
                {
                    tx.Start();
                    try
                    {
                        // The as casts yield null for unknown ids or wrong element kinds, so the
                        // check below rejects both before anything is created.
                        PipeType pipeType = doc.GetElement(new ElementId(m_info.pipeTypeId)) as PipeType;
                        MEPSystemType systemType = doc.GetElement(new ElementId(m_info.systemTypeId)) as MEPSystemType;
                        Level level = doc.GetElement(new ElementId(m_info.levelId)) as Level;

                        if (pipeType == null || systemType == null || level == null)
                        {
                            throw new Exception("Invalid type or level id");
                        }

                        XYZ start = new XYZ(m_info.startX, m_info.startY, m_info.startZ);
                        XYZ end = new XYZ(m_info.endX, m_info.endY, m_info.endZ);

                        // Argument order is system type, pipe type, level, start, end, the same as
                        // Duct.Create.
                        Pipe pipe = Pipe.Create(doc, systemType.Id, pipeType.Id, level.Id, start, end);
                        if (pipe == null)
                        {
                            throw new Exception("Failed to create pipe");
                        }

                        if (m_info.diameter > 0)
                        {
                            Parameter diamParam = pipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
                            // An absent or read-only diameter parameter is skipped without error
                            // and the pipe is still committed.
                            if (diamParam != null && !diamParam.IsReadOnly)
                            {
                                diamParam.Set(m_info.diameter);
                            }
                        }

                        // The commit comes before the result, so the returned id refers to a saved
                        // element.
                        tx.Commit();

                        return new Dictionary<string, object>() { { "pipeId", pipe.Id.Value } };
                    }
                    catch (Exception ex)
                    {
                        // Rollback discards the pipe if the diameter step throws after it was
                        // created.
                        tx.RollBack();
                        throw new Exception("Failed to create pipe: " + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                // The caller gets a HandleError result rather than an exception.
                return HandleError("An error occurred: " + ex.Message);
            }
        }
    }
}
