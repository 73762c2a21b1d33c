/*
 * Creates one duct in the active Revit document. CreateDuct stores its input in m_info and calls
 * ProcessRequest. Execute reads that field and, inside one transaction, resolves the duct type,
 * system type and level, creates the duct between the two points, applies width and height when
 * given, and commits. A failure inside the transaction rolls it back and is rethrown with a
 * prefix, and the outer catch returns it through HandleError.
 */
using ModelContextProtocol.Server;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Newtonsoft.Json.Linq;
using UserInterfaceUtility.Framework;

namespace Autodesk.Assistant.Tools.Tools
{
    /// <summary>
    /// Coordinates, width and height reach Revit unchanged, so they must be in internal units
    /// (feet).
    /// </summary>
    public class DuctCreationInput
    {
        public long ductTypeId { get; set; }
        /// <summary>
        /// Must resolve to an MEPSystemType, which is passed to Duct.Create ahead of the duct type.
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
        /// Width and height are applied independently and only when above zero; e.g. width 1.5 with
        /// height 0 sets the width alone.
        /// </summary>
        public double width { get; set; }
        public double height { get; set; }
    }

    [McpServerToolType()]
    public class CreateDuctTool : ToolBase
    {
        /// <summary>
        /// Latest request only; CreateDuct sets it before Execute reads it.
        /// </summary>
        private DuctCreationInput m_info;

        public override string ToolName => "createDuct";

        /// <summary>
        /// Create a duct in the Revit document.
        /// </summary>
        [McpServerTool(Name = "createDuct"), Description("Creates a duct in the active Revit document using the provided parameters.")]
        public Dictionary<string, object> CreateDuct([Description("Duct creation parameters")]DuctCreationInput info)
        {
            m_info = info;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;

                using (Transaction tx = new Transaction(doc, "Create Duct"))
                {
                    tx.Start();
                    try
                    {
                        // The as casts yield null for unknown ids or wrong element kinds, and any
                        // of the three being null aborts before anything is created.
                        DuctType ductType = doc.GetElement(new ElementId(m_info.ductTypeId)) as DuctType;
                        MEPSystemType systemType = doc.GetElement(new ElementId(m_info.systemTypeId)) as MEPSystemType;
                        Level level = doc.GetElement(new ElementId(m_info.levelId)) as Level;

                        if (ductType == null || systemType == null || level == null)
                        {
                            throw new Exception("Invalid type or level id");
                        }

                        XYZ start = new XYZ(m_info.startX, m_info.startY, m_info.startZ);
                        XYZ end = new XYZ(m_info.endX, m_info.endY, m_info.endZ);

                        // Argument order is system type, duct type, level, start, end.
                        Duct duct = Duct.Create(doc, systemType.Id, ductType.Id, level.Id, start, end);
                        if (duct == null)
                        {
                            throw new Exception("Failed to create duct");
                        }

                        if (m_info.width > 0)
                        {
                            Parameter widthParam = duct.get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM);
                            // An absent or read-only width parameter is skipped without error and
                            // the duct is still committed.
                            if (widthParam != null && !widthParam.IsReadOnly)
                            {
                                widthParam.Set(m_info.width);
                            }
                        }

                        if (m_info.height > 0)
                        {
                            Parameter heightParam = duct.get_Parameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM);
                            // The same silent skip applies to height, so one size may be set while
                            // the other is left unchanged.
                            if (heightParam != null && !heightParam.IsReadOnly)
                            {
                                heightParam.Set(m_info.height);
                            }
                        }

                        tx.Commit();

                        return new Dictionary<string, object>() { { "ductId", duct.Id.Value } };
                    }
                    catch (Exception ex)
                    {
                        // Rollback discards the duct if a size step throws after it was created.
                        tx.RollBack();
                        throw new Exception("Failed to create duct: " + ex.Message);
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
