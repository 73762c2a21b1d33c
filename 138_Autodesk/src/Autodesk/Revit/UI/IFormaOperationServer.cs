using System.Collections;
using System.Collections.Generic;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.Revit.UI {
    /// <summary>
    /// The IFormaOperationServer will allow UI to run syncing operation with Forma Scenario.
    /// </summary>
    internal interface IFormaOperationServer : IExternalServer
    {
        /// <summary>
        /// This function executes synchronization between the Revit document and the Forma Scenario.
        /// This will perform two tasks in succession:
        /// 1. SYNC: uploads the land model and creates a Forma Scenario, if not already created
        /// 2. PULL: pulls all models and the layout from the Forma Scenario, overriding local edits
        /// Revit will assume that the function is executed successfully.
        /// </summary>
        /// <param name="document">The Document to be operated on.</param>
        /// <param name="data">The Context data for syncing / data pulling.</param>
        void SyncWithScenario(Document document, SyncWithScenarioData data);

        /// <summary>
        /// This function tests if the Revit document has been made read only by being associated with a Forma scenario.
        /// </summary>
        /// <param name="document">The document to be tested.</param>
        /// <returns>Returns true if the document is connected to Forma scenario and is read only.</returns>
        bool IsDocumentConnectedToFormaScenario(Document document);

        /// <summary>
        /// This function gets the number of structures above and below the land model for the Forma scenario to which the document is connected.
        /// </summary>
        /// <param name="document">The document to be tested.</param>
        /// <param name="counts">If successful, returns a dictionary of structure categories and their counts.</param>
        /// <returns>Returns true if the document is connected to Forma scenario and this call was successful.</returns>
        bool GetScenarioModelCounts(Document document, out IDictionary<string, int> counts);
    }
}
