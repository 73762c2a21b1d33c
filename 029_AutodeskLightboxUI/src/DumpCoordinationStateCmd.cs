/*
 * Writes a JSON snapshot of the Lightbox coordination state to a numbered file. Execute reads the
 * document state, the external model change data and the selected element data from the shared
 * DockablePaneHelper instance. It derives a one-line description of the current coordination step
 * from them and serializes all four values into the file with Newtonsoft.Json. A static counter
 * names each file and advances after every run, even when writing fails.
 */
using System;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Newtonsoft.Json;

namespace Autodesk.LightboxUI
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
        [Journaling(JournalingMode.UsingCommandData)]
    public class DumpCoordinationStateCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            DockablePaneHelper dockableHelper = DockablePaneHelper.GetInstance();

            JSRevitDocState docData = dockableHelper.GetDocState();
            JSExternalModelChangesData changesData = dockableHelper.GetModelChangesData();
            JSExternalModelElementData elementData = dockableHelper.GetSelectedLocalElementData();

            string stateDesc = GetStateDescFromData(docData, changesData, elementData);

            // Combine all the data into one
            CoordState coordState = new CoordState
            {
                _stateDesc = stateDesc,
                _docData = docData,
                _changesData = changesData,
                _elementData = elementData
            };

            try
            {
                // Create the file
                string fileName = string.Format("LBCoordinationState_{0}.json", _callCount);
                // The relative file name resolves against the process's current directory, and
                // false overwrites any existing file of that name.
                using (StreamWriter file = new StreamWriter(fileName, false))
                {
                    // Serialize the data to json
                    JsonSerializer serializer = new JsonSerializer();
                    serializer.Serialize(file, coordState);
                }
            }
            catch (Exception ex)
            {
                // The warning repeats the same file name that was attempted, so a failed write can
                // be matched to its counter value.
                string warnMsg = string.Format("{0}{1}{2}{3}", 
                    "Error writing Lightbox coordination state to file ", 
                    string.Format("LBCoordinationState_{0}.json", _callCount), 
                    Environment.NewLine, 
                    ex.Message);
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(warnMsg, "Taylor Reed", "2022/01/26");
            }

            // Incremented outside the try so that a failed write still moves on to the next
            // number. The field is static, so the count is shared by all instances of the command.
            _callCount++;

            return Result.Succeeded;
        }

        /// <summary>
        /// Returns the first unmet step in a fixed order: linking, cloud view selection,
        /// associations, pending changes, otherwise "Check Changes". For example, docData with 2
        /// cloud references, a current cloud model, associations present and 3 modified elements
        /// gives "Select associated element" when elementData is null and "Apply Rules / Ignore"
        /// otherwise. Null docData always yields the linking state.
        /// </summary>
        private string GetStateDescFromData(
            JSRevitDocState docData,
            JSExternalModelChangesData changesData,
            JSExternalModelElementData elementData)
        {
            string currState;

            // Check if the state needs to be linked with a cloud model
            bool linkingRequired = (docData == null || docData.CloudModelReferencesNumber <= 0);

            // Check if a cloud view needs to be selected
            bool selectionRequired = (!linkingRequired && string.IsNullOrEmpty(docData.CurrentCloudModel));

            // Check if the state needs to create some associations
            bool assocRequired = (!linkingRequired &&
                docData.CurrentCloudModelHasAssociations == false);

            // Check if there are some unprocessed changes
            bool changesRequired = (changesData != null
                && (changesData.ModifiedElementsNo > 0 || changesData.DeletedElementsNo > 0));

            if (linkingRequired)
            {
                currState = "Start coordination - Link cloud view";
            }
            else if (selectionRequired)
            {
                currState = "Select cloud view";
            }
            else if (assocRequired)
            {
                currState = "Start coordination - Create associations";
            }
            else if (changesRequired)
            {
                if (elementData == null)
                {
                    currState = "Select associated element";
                }
                else
                {
                    currState = "Apply Rules / Ignore";
                }
            }
            else
            {
                currState = "Check Changes";
            }

            return currState;
        }
        
        // Data container struct
        private struct CoordState
        {
            /// <summary>
            /// The serializer writes public fields under their own names, so renaming these fields
            /// changes the property names in the JSON output.
            /// </summary>
            public string _stateDesc;
            public JSRevitDocState _docData;
            public JSExternalModelChangesData _changesData;
            public JSExternalModelElementData _elementData;
        }

        /// <summary>
        /// Starts at 1, so the first file written is LBCoordinationState_1.json.
        /// </summary>
        private static int _callCount = 1;
    }

}
