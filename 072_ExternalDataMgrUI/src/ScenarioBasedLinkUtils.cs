using Autodesk.CoordinationModelUI;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Linq;

namespace ExternalDataMgrUI
{
    /// <summary>
    /// Utility class to detect if a Revit link is managed by Configurations (scenario-based).
    /// </summary>
    internal static class ScenarioBasedLinkUtils
    {
        /// <summary>
        /// Check if the given Revit link instance is managed by Configurations (scenario-based).
        /// </summary>
        /// <param name="rowId">The row id (RevitLinkType element id) of the Revit link.</param>
        /// <returns>True if the link is scenario-based; false otherwise.</returns>
        internal static bool IsScenarioBasedRevitLink(Document document, long rowId)
        {
            // Every failure path returns false, so a caller cannot tell "not scenario-based" apart
            // from "could not check".
            if (document == null)
            {
                return false;
            }
            try
            {
                var rlt = document.GetElement(new ElementId(rowId)) as RevitLinkType;
                // Ids that are not Revit link types, including coordination models, are reported
                // as not scenario-based here.
                if (rlt == null)
                {
                    return false;
                }
                return rlt.IsScenarioBasedRevitLink();
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Check if all given Revit links are managed by Configurations (scenario-based).
        /// </summary>
        internal static bool AreAllRevitLinksScenarioBased(Document document, IList<long> rowIds)
        {
            // An empty or missing list returns false rather than the vacuous true, so no action is
            // allowed on an empty selection.
            if (document == null || rowIds == null || rowIds.Count == 0)
            {
                return false;
            }

            // Stops at the first link that is not scenario-based.
            foreach (var rowId in rowIds)
            {
                if (!IsScenarioBasedRevitLink(document, rowId))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Check if the given Coordination model is a scenario-based linked model.
        /// </summary>
        /// <param name="rowId">The row id (Coordination model element type).</param>
        /// <returns>True if the link is scenario-based; false otherwise.</returns>
        internal static bool IsScenarioBasedCoordinationModel(Document document, long rowId)
        {
            if (document == null)
            {
                return false;
            }
            try
            {
                var elementId = new ElementId(rowId);
                // A coordination model counts as scenario-based only when its id is among the
                // external data types registered under the Forma space model server id.
                var adpTypes = ExternalDataTypeManager.GetExternalDataTypes(document, CoordinationModelDataProvider.FormaSpaceModelServerID);
                if (adpTypes.ContainsKey(elementId))
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Check if all given Coordination models are managed by Configurations (scenario-based).
        /// </summary>
        internal static bool AreAllCoordinationModelsScenarioBased(Document document, IList<long> rowIds)
        {
            // As with Revit links, an empty or null list returns false.
            if (document == null || rowIds == null || rowIds.Count == 0)
            {
                return false;
            }

            foreach (var rowId in rowIds)
            {
                if (!IsScenarioBasedCoordinationModel(document, rowId))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Get the list of non-scenario-based links/models (excluding Revit links)
        /// that we want to restrict delete or pin/unpin operations.
        /// This is used for Forma schedule delete/pin/unpin prompts.
        /// </summary>
        /// <param name="itemIds">All selected ExternalDataManagerDataItemIds.</param>
        /// <returns>List of non-scenario-based item ids (excluding Revit links).</returns>
        internal static IList<ExternalDataManagerDataItemId> GetNonScenarioBasedItems(
            Document document,
            IList<ExternalDataManagerDataItemId> itemIds)
        {
            // An item is kept when neither check passes, so both Revit links and coordination
            // models that are scenario-based are dropped; a null document keeps every item.
            return itemIds
                .Where(itemId => !IsScenarioBasedRevitLink(document, itemId.Id) 
                              && !IsScenarioBasedCoordinationModel(document, itemId.Id))
                .ToList();
        }
    }
}
