/*
 * Moves the model's project base point to the given east/west, north/south and elevation values in
 * a single transaction. The tool method copies its three doubles into fields and calls
 * ProcessRequest, which runs Execute in the Revit API context. Execute takes the first element in
 * the project base point category and writes the three values through SetParam. SetParam throws
 * when a parameter is missing or read-only, and the catch then rolls back any coordinate already
 * written.
 */
namespace Autodesk.Assistant.Tools.Tools
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using ModelContextProtocol.Server;


    [McpServerToolType]
    public class SetupProjectBasePointTool : ToolBase
    {
        /// <summary>
        /// Values are in feet, Revit's internal length unit, so they reach Parameter.Set without
        /// conversion.
        /// </summary>
        private double m_eastWest;
        private double m_northSouth;
        private double m_elevation;

        /// <summary>
        /// Tool name
        /// </summary>
        public override string ToolName => "setupProjectBasePoint";

        [McpServerTool(Name = "setupProjectBasePoint")]
        [Description("Establish project base point for coordinate system reference.")]
        public Dictionary<string, object> SetupProjectBasePoint(
            [Description("East/West coordinate in feet")] double eastWest,
            [Description("North/South coordinate in feet")] double northSouth,
            [Description("Elevation in feet")] double elevation)
        {
            // No range check is done; any double, negative values included, is passed on to the
            // parameters.
            m_eastWest = eastWest;
            m_northSouth = northSouth;
            m_elevation = elevation;

            return ProcessRequest();
        }


        /// <summary>
        /// Execute the tool
        /// </summary>
        /// <param name="uiApp">Revit UIApplication</param>
        /// <returns>Dictionary containing execution result</returns>
        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                var doc = uiApp.ActiveUIDocument.Document;

                using (Transaction transaction = new Transaction(doc, "Setup Project Base Point"))
                {
                    transaction.Start();

                    try
                    {
                        // Find the Project Base Point element
                        FilteredElementCollector pbpCollector = new FilteredElementCollector(doc)
                            .OfCategory(BuiltInCategory.OST_ProjectBasePoint);

                        // Stays null when the category holds no element, which the check below
                        // turns into an exception and a rollback.
                        Element projectBasePoint = null;
                        // Only the first element is taken; the loop serves just to read one item
                        // from the collector.
                        foreach (Element element in pbpCollector)
                        {
                            projectBasePoint = element;
                            break; // There should only be one ProjectBasePoint in a model
                        }

                        if (projectBasePoint == null)
                        {
                            // Thrown inside the transaction so the catch rolls back and reports
                            // "Failed to set project base point: Project Base Point not found.".
                            throw new Exception("Project Base Point not found.");
                        }

                        // Set the base point coordinates
                        SetParam(projectBasePoint, BuiltInParameter.BASEPOINT_EASTWEST_PARAM, m_eastWest);
                        // Order only matters on failure: if the north/south parameter is rejected,
                        // the east/west value already set is reverted by the rollback.
                        SetParam(projectBasePoint, BuiltInParameter.BASEPOINT_NORTHSOUTH_PARAM, m_northSouth);
                        SetParam(projectBasePoint, BuiltInParameter.BASEPOINT_ELEVATION_PARAM, m_elevation);

                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        // Rolling back here keeps the three coordinates from being left
                        // half-updated when a later SetParam throws.
                        transaction.RollBack();
                        throw new Exception($"Failed to set project base point: {ex.Message}");
                    }
                }

                var result = new Dictionary<string, object>
                {
                    { "status", "Success" }
                };

                return result;
            }
            catch (Exception ex)
            {
                return HandleError("An error occurred: " + ex.Message);
            }
        }

        /// <summary>
        /// Writes a double through a built-in parameter, throwing an exception that names the
        /// parameter when the element lacks it or it is read-only, so Execute can roll back and
        /// report which coordinate blocked the change.
        /// </summary>
        private void SetParam(Element elem, BuiltInParameter bip, double value)
        {
            var param = elem.get_Parameter(bip);
            if (param == null || param.IsReadOnly)
            {
                throw new Exception($"Parameter {bip} not editable");
            }
            // Stores the value as given; for the elevation parameter 10.0 means 10 feet.
            param.Set(value);
        }
    }
}
