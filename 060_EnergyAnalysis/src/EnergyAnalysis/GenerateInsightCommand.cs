/*
 * Exports the active document's energy model as gbXML and uploads it through GenerateInsight,
 * keeping the returned model id with the project. sendToInsight reads location, weather and
 * building settings through RevitApiHelper. It converts angles to degrees and maps building types
 * through m_BuildingTypeIDs, and cancels unless the terms of use are accepted. The export uses
 * mass elements and zones in the active view when the analysis type is 1, and a simple mass model
 * otherwise. The stored model name and id decide whether an existing id is sent and whether the
 * new one is saved.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using EnergyAnalysis.Helpers;

namespace EnergyAnalysis
{
    public class GenerateInsightCommand
    {
        /// <summary>
        /// The address and HVAC id are always sent as set here. Only m_buildingTypeId can keep its
        /// default after the helper is read; the other values are overwritten.
        /// </summary>
        private string m_projectAddress = "";
        private int m_weatherStationId = 53158;
        private int m_weatherStationYear = 2004;
        private double m_longitude = -71.25;
        private double m_latitude = 42.4;
        private int m_buildingTypeId = 19;
        private int m_buildingOperatingScheduleId = 7;
        private int m_hvacSystemId = 0;

        /// <summary>
        /// Maps the index read from the document to the id sent as BuildingType. Indices 0 to 26
        /// give 1 to 27, index 27 gives 34, 31 gives 33, 32 gives 31, 33 gives 32 and 34 gives 35.
        /// </summary>
        private int[] m_BuildingTypeIDs = { 1,  2,  3,  4,  5,  6,  7,  8,  9,  10,
                                            11, 12, 13, 14, 15, 16, 17, 18, 19, 20,
                                            21, 22, 23, 24, 25, 26, 27, 34, 28, 29,
                                            30, 33, 31, 32, 35 };

        public Result sendToInsight(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;
            if (doc == null)
            {
                return Result.Cancelled;
            }
            RevitApiHelper helper = new RevitApiHelper(uiApp);
            // Prompts for sign-in when no session exists, since the upload later needs the
            // session's access token.
            if (Autodesk.Revit.AdWebServicesBase.GetInstance().IsLoggedIn().Equals(false))
            {
                Autodesk.Revit.AdWebServicesBaseUI.GetInstance().Login();
            }
            bool isCDD = (helper.GetAnalysisTypeInt() == 1);
            m_weatherStationId = helper.GetWeatherStationId();
            m_weatherStationYear = helper.GetWeatherStationYear();
            // The helper's angles are in radians; for example, π/4 becomes 45, which is later sent
            // as "45.0000".
            m_longitude = helper.GetLongitude() * 180 / Math.PI;
            m_latitude = helper.GetLatitude() * 180 / Math.PI;
            int _buildingTypeId = helper.GetBuildingTypeId();
            // Out-of-range indices and index 31 leave the previous building type id in place,
            // which on a new command object is the field default.
            if (_buildingTypeId >= 0 && _buildingTypeId < m_BuildingTypeIDs.Length && _buildingTypeId != 31)
            {
                m_buildingTypeId = m_BuildingTypeIDs[_buildingTypeId];
            }
            m_buildingOperatingScheduleId = helper.GetBuildingOperatingScheduleId();
            // This return comes after the settings are read but before anything is exported or
            // sent.
            if (!helper.IsTOUAccepted())
                return Autodesk.Revit.UI.Result.Cancelled;


            string projectTitle = doc.Title;
            string modelTitle = doc.Title;
            string gbXmlPath = helper.GetInsight360AnalysisFolderPath();
            string fileName = "analysis";
            // The upload path is built from the same folder and file name that the export below
            // uses, with an .xml extension added.
            string path = string.Format("{0}\\{1}.xml", helper.GetInsight360AnalysisFolderPath(), fileName);
            UIDocument uiDoc = uiApp.ActiveUIDocument;
            try
            {
                if (isCDD)
                {
                    IList<Autodesk.Revit.DB.ElementId> massElementIds = helper.GetMassElemsInView(doc.ActiveView.Id);
                    IList<Autodesk.Revit.DB.ElementId> massZoneIds = helper.GetMassZonesInView(doc.ActiveView.Id);
                    GBXMLExportOptions exportOptions = new GBXMLExportOptions(massElementIds, massZoneIds);
                    if (!uiDoc.Document.Export(gbXmlPath, fileName, exportOptions))
                        return Result.Failed;
                }
                else
                {
                    var exportOptions = new GBXMLExportOptions() { ExportEnergyModelType = ExportEnergyModelType.SimpleMassModel };
                    if (!uiDoc.Document.Export(gbXmlPath, fileName, exportOptions))
                        return Result.Failed;
                }
            }
            catch(Exception)
            {
                // Any export exception is reported as Failed, without details.
                return Result.Failed;
            }
            string dashboardToken = "";
            string existingModelId = "";
            int oldModelId = -1;
            string existingProjTitle = helper.GetModelName();
            string currentProjTitle = doc.Title;
            // A changed document title drops the stored model id, so oldModelId stays -1 and any
            // returned id is saved. Otherwise the stored id is sent with the upload ("-1", sent
            // empty, when none is stored).
            if (currentProjTitle != existingProjTitle)
            {
                helper.DeleteModelId();
                helper.SaveModelName(currentProjTitle);
            }
            else
            {
                oldModelId = helper.GetModelId();
                existingModelId = oldModelId.ToString();
            }

            GenerateInsight generateInsight = new GenerateInsight();
            // Coordinates use invariant culture and four decimals, so a comma decimal separator
            // never reaches the server.
            int newModelId = generateInsight.Execute(modelTitle, m_projectAddress, m_buildingTypeId.ToString(), m_hvacSystemId.ToString(),
                m_latitude.ToString("0.0000", CultureInfo.InvariantCulture), m_longitude.ToString("0.0000", CultureInfo.InvariantCulture), m_buildingOperatingScheduleId.ToString(), 
                m_weatherStationId, m_weatherStationYear, path, existingModelId, dashboardToken);

            // Saves only a positive id that differs from the one sent. Both -1 from a
            // server-reported error and an unchanged id skip the save.
            if (oldModelId != newModelId && newModelId > 0)
            {
                helper.SaveModelId(newModelId);
            }

            return Result.Succeeded;
        }
    }
}
