using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.CoordinationModelDB;
using Autodesk.LightboxDB;

namespace Autodesk.LightboxUI
{
    /// <summary>
    /// Zooms the active view to the combined outline of the change-review objects currently
    /// selected, dimming when overrides hide any of them.
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    [Autodesk.Revit.Attributes.Journaling(Autodesk.Revit.Attributes.JournalingMode.NoCommandData)]
    public class ShowSubelementsCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIDocument uiDoc = commandData?.Application?.ActiveUIDocument;

            BIM360ExternalDataTypeServer bim360Server = BIM360ExternalDataTypeServer.GetBIM360ExternalDataTypeServer();
            // Family documents and a missing server or document give Failed; every other path,
            // including empty selections, gives Succeeded.
            if ((bim360Server != null) && (uiDoc != null) && (uiDoc.Document != null) && !uiDoc.Document.IsFamilyDocument)
            {
                ChangesReview.ChangesContext changesContext = 
                    ChangesReview.ChangesDockablePanesHelper.GetInstance().GetHighlightContext(uiDoc.Document);

                if (changesContext != null)
                {
                    if (changesContext.SelectedObjects?.Count > 0 )
                    {
                        if (changesContext.HighlightedRvtElementsData?.Count > 0)
                        {
                            HashSet<string> addedOrModifiedElements = new HashSet<string>();
                            HashSet<string> deletedElements = new HashSet<string>();

                            // The data source of what is highlighted in Revit.
                            string dataSource = changesContext.ChangesBetweenVersions?.DataSource;
                            ExternalDataType dataType = null;
                            ElementId extDBLinkId = ElementId.InvalidElementId;

                            // Find the data type and id for the changes data source.
                            // Use data type and id to check the overrides.
                            IDictionary<ElementId, ExternalDataType> allExternalDataTypes = 
                                ExternalDataTypeManager.GetExternalDataTypes(uiDoc.Document, BIM360ExternalDataTypeServer.Id);

                            // The first external data type whose DataSource matches is used. With
                            // no match, dataType stays null and extDBLinkId stays invalid, and
                            // both are still passed on.
                            foreach (KeyValuePair<ElementId, ExternalDataType> extDataTypePair in allExternalDataTypes)
                            {
                                // A data type with a null DataSource throws here.
                                if (extDataTypePair.Value.DataSource.Equals(dataSource))
                                {
                                    extDBLinkId = extDataTypePair.Key;
                                    dataType = extDataTypePair.Value;
                                    break;
                                }
                            }

                            // Construct highlight context string. This will be used to collect referenced/deleted 
                            // elements and to get bounding box for the changed object.
                            string previousDataSource = changesContext.ChangesBetweenVersions?.PreviousVersion?.VersionLabel;

                            bool dimmingRequired = false;
                            // Review each selected object - if it is in the list - add it to the list of 
                            // change Elements and Deleted Elements
                            foreach (ChangesReview.JSChangedObject selectedObject in changesContext.SelectedObjects)
                            {
                                string dataSourceSuffix = null;
                                if (selectedObject != null)
                                {
                                    // The comparison is exact and case-sensitive; any other change
                                    // type, including a differently cased "deleted", counts as
                                    // added or modified.
                                    if (string.Equals(selectedObject.ChangeType, "deleted"))
                                    {
                                        deletedElements.Add(selectedObject.ExternalId);
                                        // For deleted elements, native data source value for the highlight context is required
                                        dataSourceSuffix = previousDataSource;
                                    }
                                    else
                                    {
                                        addedOrModifiedElements.Add(selectedObject.ExternalId);
                                    }
                                }
                                // selectedObject is dereferenced here even when the null check
                                // above skipped it, so a null entry throws.
                                bool dimmingRequiredFromElementOverrides =
                                    !bim360Server.IsElementVisibleAccordingToGraphicsOverrides(
                                        uiDoc.Document, uiDoc.Document?.ActiveView, dataType,
                                        extDBLinkId, dataSourceSuffix, selectedObject.ExternalId);
                                // Dimming turns on if at least one selected object is hidden by
                                // graphics overrides.
                                dimmingRequired |= dimmingRequiredFromElementOverrides;
                            }

                            // within the list of add/modified Elements collect all sub-models (aka. elements that have a different Data source)
                            // Calculate the bounding boxes for elements in the list of the ones that have a different data source

                            // Find combined outline of new and deleted elements.
                            Outline outline = bim360Server.GetOutlineForSubelements(
                                dataSource, addedOrModifiedElements, deletedElements, previousDataSource);

                            // Zoom into the outline.
                            LightboxUIApplication.ZoomInCMOutline(uiDoc.Document, dataType, outline, dimmingRequired);
                        }
                    }
                }
                return Result.Succeeded;
            }

            // No results to return.
            return Result.Failed;
        }
    }
}
