using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Newtonsoft.Json;
using ResultsExplorer.Addin;
using ResultsExplorer.Avf;

namespace ResultsExplorer.Wpf
{
    public class HostInteropLoadsHelper
    {
        /// <summary>
        /// Create list of load cases.
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        internal static List<LoadData> GetLoadCases(Document document)
        {
            FilteredElementCollector loadCasesCollector = new FilteredElementCollector(document);
            // Collects every LoadCase element in the document, in collector order, with no
            // filtering or sorting.
            ICollection<Element> loadCases = loadCasesCollector.OfClass(typeof(LoadCase)).ToElements();

            return loadCases.Select(loadCase=> new LoadData
                                                            {
                                                                Name = loadCase.Name,
                                                                // Id is storage 64bit int, c# store in string
                                                                Id = loadCase.Id.ToString(), 
                                                            }).ToList();
        }

        internal static List<LoadData> GetLoadCombinations(Document document)
        {
            FilteredElementCollector loadCasesCollector = new FilteredElementCollector(document);
            // Same pattern as GetLoadCases, but for LoadCombination elements; the variable names
            // are reused.
            ICollection<Element> loadCases = loadCasesCollector.OfClass(typeof(LoadCombination)).ToElements();

            return loadCases.Select(loadCase => new LoadData
                                                { 
                                                    Name = loadCase.Name, 
                                                    Id = loadCase.Id.ToString() 
                                                }).ToList();
        }

        /// <summary>
        /// Provides load cases as json.
        /// </summary>
        /// <returns>list of load cases.</returns>
        public static string GetJsonLoadCases(Document document)
        {
            List<LoadData> loadCases = GetLoadCases(document);
            
            string jsonLoadCases = JsonConvert.SerializeObject(loadCases);
            return jsonLoadCases;
        }

        /// <summary>
        /// Provides load combinations as json.
        /// </summary>
        /// <returns>list of load combinations.</returns>
        public static string GetJsonLoadCombinations(Document document)
        {
            List<LoadData> loadCombinations = GetLoadCombinations(document);
            string jsonLoadCombinations = JsonConvert.SerializeObject(loadCombinations);
            return jsonLoadCombinations;
        }

        /// <summary>
        /// Gets the ids of load cases that are selected in the UI.
        /// </summary>
        /// <returns>list of selected load ids as json.</returns>
        public static string GetJsonSelectedLoadIds()
        {
            List<string> selectedLoadIds = new List<string>();

            //Load data could be null when the instance is not set
            if (ResultsCmdInterface.ResultsExplorerCurrInstance == null)
            {
                //exit with empty list
                return JsonConvert.SerializeObject(selectedLoadIds);
            }

            if (ResultsCmdInterface.ResultsExplorerCurrInstance != null &&
                ResultsCmdInterface.ResultsExplorerCurrInstance.Dialog_DataSet != null &&
                ResultsCmdInterface.ResultsExplorerCurrInstance.Dialog_DataSet.View != null &&
                ResultsCmdInterface.ResultsExplorerCurrInstance.Dialog_DataSet.View.SelectedLoadCaseId != null)
            {
                // Only the single selected load case is sent, even though the result is a list.
                selectedLoadIds.Add(ResultsCmdInterface.ResultsExplorerCurrInstance.Dialog_DataSet.View.SelectedLoadCaseId.ToString());
            }

            string jsonLoadIdList = JsonConvert.SerializeObject(selectedLoadIds);
            return jsonLoadIdList;
        }

        public static string GetJsonExpandedAccordions()
        {
            if (ResultsCmdInterface.ResultsExplorerCurrInstance == null || 
                ResultsCmdInterface.ResultsExplorerCurrInstance.Dialog_DataSet == null ||
                ResultsCmdInterface.ResultsExplorerCurrInstance.Dialog_DataSet.View == null)
            {
                // An empty JSON array "[]" is returned when there is no dialog state.
                return JsonConvert.SerializeObject(new List<string>());
            }

            // All data for expanded Accordions is stored within the dataModel. 
            // No need to read it from the interface. 
            //
            List<string> expandedAccordions = ResultsCmdInterface.ResultsExplorerCurrInstance.Dialog_DataSet.View.expandedAccordions;
            // If the list itself is null, the serialiser writes "null" rather than "[]".
            string jsonExpandedAccordions = JsonConvert.SerializeObject(expandedAccordions);
            return jsonExpandedAccordions;
        }

        /// <summary>
        /// Sample loads selection: the ids of the first two load cases.
        /// </summary>
        /// <returns></returns>
        private static string[] getSampleLoadSelection(Document document)
        {
            var loadCases = GetLoadCases(document);
             // Takes the first two ids in collector order; with fewer load cases it returns one id
             // or none.
             return loadCases.Select(loadCase => loadCase.Id).Take(2).ToArray();
        }

        /// <summary>
        /// Get sample loads.
        /// </summary>
        /// <param name="document"><Document/> object</param>
        /// <returns>load selection as list of ids.</returns>
        public static string[] GetLoadSelection(Document document)
        {
            // Hands back the sample selection, not what the user picked in the UI.
            return getSampleLoadSelection(document);
        }
    }
}
