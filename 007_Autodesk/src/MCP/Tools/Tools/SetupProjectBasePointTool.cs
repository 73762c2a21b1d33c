/*
 * Moves the active document's project base point by writing its east/west, north/south and
 * elevation parameters. The tool method stores the three arguments in fields and calls
 * ProcessRequest. Execute then takes the first element in the project base point category and sets
 * each parameter through SetParam inside one transaction. Any failure, such as no base point, a
 * missing or read-only parameter, or a rejected value, rolls the transaction back and is rethrown
 * as an McpException carrying the inner message.
 */
using Autodesk.MCP.Tools.Properties;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Autodesk.MCP.Tools.Tools
{
    [McpServerToolType]
    public class SetupProjectBasePointTool : ToolBase
    {
        /// <summary>
        /// These values go to Parameter.Set without conversion, so they are read in Revit's
        /// internal length unit, feet, as the tool description states.
        /// </summary>
        private double m_eastWest;
        private double m_northSouth;
        private double m_elevation;

        public override string ToolName => "setup_project_base_point";

        [McpServerTool(Name = "setup_project_base_point")]
        [Description("Establish project base point for coordinate system reference.")]
        public Dictionary<string, object> SetupProjectBasePoint(
            [Description("East/West coordinate in feet")] double eastWest,
            [Description("North/South coordinate in feet")] double northSouth,
            [Description("Elevation in feet")] double elevation)
        {
            m_eastWest = eastWest;
            m_northSouth = northSouth;
            m_elevation = elevation;

            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;

            using (Transaction trans = new Transaction(doc, Properties.Resources.Transaction_SetupProjectBasePoint))
            {
                trans.Start();

                try
                {
                    // 获取项目基点（Project Base Point）
                    FilteredElementCollector collector = new FilteredElementCollector(doc)
                        .OfCategory(BuiltInCategory.OST_ProjectBasePoint);

                    // Only the first element of the category is used, and the break stops the scan
                    // there.
                    Element basePointElement = null;
                    foreach (Element elem in collector)
                    {
                        basePointElement = elem;
                        break;
                    }

                    if (basePointElement == null)
                    {
                        // The catch below also catches this exception and wraps it again, so the
                        // client sees "Failed to set project base point: Project Base Point not
                        // found."
                        throw new ModelContextProtocol.McpException("Project Base Point not found.");
                    }

                    // 设置参数
                    SetParam(basePointElement, BuiltInParameter.BASEPOINT_EASTWEST_PARAM, m_eastWest);
                    // The parameters are set one after another, so if the elevation fails, the
                    // rollback also undoes the east/west and north/south values already written.
                    SetParam(basePointElement, BuiltInParameter.BASEPOINT_NORTHSOUTH_PARAM, m_northSouth);
                    SetParam(basePointElement, BuiltInParameter.BASEPOINT_ELEVATION_PARAM, m_elevation);

                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.RollBack();
                    throw new ModelContextProtocol.McpException("Failed to set project base point: " + ex.Message);
                }
            }

            return new Dictionary<string, object>
            {
                { "status", "Success" }
            };
        }

        /// <summary>
        /// Throws a plain Exception when the element lacks the parameter or the parameter is
        /// read-only, naming the BuiltInParameter. Execute's catch turns that into an McpException
        /// and rolls back.
        /// </summary>
        private void SetParam(Element e, BuiltInParameter bip, double value)
        {
            Parameter param = e.get_Parameter(bip);
            if (param == null || param.IsReadOnly)
            {
                throw new Exception($"Parameter {bip} not editable");
            }
            param.Set(value);
        }
    }
}
