/*
 * Gathers the document's load cases, the current result set data and a load selection into one
 * ApplicationData object, then serializes it to JSON with Newtonsoft. The load selection comes
 * from GetLoadSelection, which yields the ids of the first two load cases. ResultTypeSelection
 * keeps its default empty lists.
 */
using Autodesk.Revit.DB;
using Newtonsoft.Json;

namespace ResultsExplorer.Wpf
{
    class HostInteropApplicationDataHelper
    {
        public static ApplicationData CreateApplicationData(Document document)
        {
            ApplicationData data = new ApplicationData();

            data.LoadsData = HostInteropLoadsHelper.GetLoadCases(document).ToArray();
            data.ResultSetData = HostInteropData.GetResData();
            data.LoadSelection = HostInteropLoadsHelper.GetLoadSelection(document);

            return data;
        }

        /// <summary>
        /// Get all application data as json.
        /// </summary>
        /// <param name="document">Revit document.</param>
        /// <returns>Application data as json.</returns>
        public static string GetJsonApplicationData(Document document)
        {
            ApplicationData data = CreateApplicationData(document);

            string jsonApplicationData = JsonConvert.SerializeObject(data);
            return jsonApplicationData;
        }
    }
}
