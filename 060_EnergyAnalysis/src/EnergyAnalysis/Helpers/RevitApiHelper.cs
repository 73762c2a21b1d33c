using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.UI;

namespace EnergyAnalysis.Helpers
{
    /// <summary>
    /// What the upload to the analysis service reads from and keeps in the active document: its
    /// energy settings, site and weather, the analysis folder, and the id and name of the model
    /// last uploaded (kept as project information parameters).
    /// </summary>
    public class RevitApiHelper
    {
        private const string ModelIdParameter = "Insight Model Id";
        private const string ModelNameParameter = "Insight Model Name";

        private readonly UIApplication m_uiApp;

        public RevitApiHelper(UIApplication uiApp)
        {
            m_uiApp = uiApp;
        }

        private Document Doc => m_uiApp.ActiveUIDocument.Document;

        private EnergyDataSettings Settings => EnergyDataSettings.GetEnergyDataSettings(Doc);

        private int SettingsInt(BuiltInParameter parameter, int otherwise) =>
            Settings?.get_Parameter(parameter) is Parameter p && p.HasValue ? p.AsInteger() : otherwise;

        /// <summary>The energy settings' analysis mode as a number (1: building elements).</summary>
        public int GetAnalysisTypeInt() => Settings == null ? 0 : (int)Settings.AnalysisType;

        /// <summary>The site's weather station id; 0 when the site has none.</summary>
        public int GetWeatherStationId() => int.TryParse(Doc.SiteLocation.WeatherStationName, out int id) ? id : 0;

        /// <summary>The year of the weather data: the last full year.</summary>
        public int GetWeatherStationYear() => DateTime.Now.Year - 1;

        public double GetLongitude() => Doc.SiteLocation.Longitude;

        public double GetLatitude() => Doc.SiteLocation.Latitude;

        /// <summary>The building type index of the energy settings; -1 when unset.</summary>
        public int GetBuildingTypeId() => SettingsInt(BuiltInParameter.ENERGY_ANALYSIS_BUILDING_TYPE, -1);

        /// <summary>The building operating schedule index of the energy settings; the service's default (7) when unset.</summary>
        public int GetBuildingOperatingScheduleId() => SettingsInt(BuiltInParameter.ANALYTICAL_OCCUPANCY_SCHEDULE, 7);

        /// <summary>
        /// True once the user has accepted the service's terms of use; asks otherwise (rejecting is
        /// the dialog's default) and remembers an acceptance for the user.
        /// </summary>
        public bool IsTOUAccepted()
        {
            string flag = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EnergyAnalysis", "tou.accepted");
            if (File.Exists(flag))
                return true;
            var dialog = new TaskDialog(Properties.Resources.STRING_LABEL_TOU_DLG) { MainInstruction = Properties.Resources.STRING_LABEL_TOU_DLG, DefaultButton = TaskDialogResult.CommandLink2 };
            dialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, Properties.Resources.STRING_BUTTON_TOU_ACCEPT);
            dialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink2, Properties.Resources.STRING_BUTTON_TOU_REJECT);
            if (dialog.Show() != TaskDialogResult.CommandLink1)
                return false;
            Directory.CreateDirectory(Path.GetDirectoryName(flag));
            File.WriteAllText(flag, DateTime.UtcNow.ToString("o"));
            return true;
        }

        /// <summary>The folder the gbXML for the upload is written to (created when missing).</summary>
        public string GetInsight360AnalysisFolderPath() =>
            Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Insight360", Doc.Title)).FullName;

        public IList<ElementId> GetMassElemsInView(ElementId viewId) =>
            new FilteredElementCollector(Doc, viewId).OfCategory(BuiltInCategory.OST_Mass).WhereElementIsNotElementType().ToElementIds().ToList();

        /// <summary>The mass zones in the view: the energy model's zones.</summary>
        public IList<ElementId> GetMassZonesInView(ElementId viewId) =>
            new FilteredElementCollector(Doc, viewId).OfClass(typeof(EnergyAnalysisZone)).ToElementIds().ToList();

        public string GetModelName() => Doc.ProjectInformation.LookupParameter(ModelNameParameter)?.AsString() ?? "";

        public void SaveModelName(string name) => Set(ModelNameParameter, name);

        /// <summary>The id of the model last uploaded; -1 when none was.</summary>
        public int GetModelId() => int.TryParse(Doc.ProjectInformation.LookupParameter(ModelIdParameter)?.AsString(), out int id) ? id : -1;

        public void SaveModelId(int id) => Set(ModelIdParameter, id.ToString());

        public void DeleteModelId() => Set(ModelIdParameter, "");

        private void Set(string name, string value)
        {
            Element info = Doc.ProjectInformation;
            if (info.LookupParameter(name) is Parameter p)
                p.Set(value);
            else
                info.AddParameter(new Parameter(name, value));
        }
    }
}
