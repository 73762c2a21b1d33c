/*
 * Starts a check for newer data on one selected linked element backed by
 * BIM360ExternalDataTypeServer. CanExecuteImpl enables the command only when exactly one element
 * is selected and its external data instance from that server passes IsValidAutodeskDocsLink, and
 * then stores the element id. ExecuteImpl prepares and shows the dockable pane, then begins
 * updating the element's type to the latest external data.
 */
using Autodesk.LightboxDB.Util;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI.Selection;
using System;
using System.Linq;

namespace Autodesk.LightboxUI
{
    public class CheckChangesCmd : LBCmdBinding
    {
        #region Methods

        internal CheckChangesCmd(UIControlledApplication application) : base(application, "ID_COORDINATION_CHECK_CHANGES")
        {
        }

        protected override void CanExecuteImpl(object sender, CanExecuteEventArgs args)
        {
            bool bCanExecute = false;
            UIDocument doc = (sender as UIApplication)?.ActiveUIDocument;
            if (doc != null && doc.Document != null && !doc.Document.IsFamilyDocument)
            {
                Selection sel = (sender as UIApplication).ActiveUIDocument.Selection;
                if (null != sel)
                {
                    var preselectedElementIds = sel.GetElementIds();
                    var sampleElementIds = preselectedElementIds.ToList();
                    
                    // Zero or several selected elements disable the command.
                    if (sampleElementIds.Count == 1)
                    {
                        ElementId firstElementId = sampleElementIds[0];
                        var externalDataInstances = ExternalDataTypeManager.GetExternalDataTypeInstances(doc.Document, CoordinationModelDB.BIM360ExternalDataTypeServer.Id);
                        // The instances map is keyed by element id; an element without an entry
                        // from this server is not eligible.
                        if (externalDataInstances != null && externalDataInstances.ContainsKey(firstElementId))
                        {
                            var dataInstance = externalDataInstances[firstElementId];
                            if (dataInstance != null && CoordinationModelDB.Utilities.IsValidAutodeskDocsLink(dataInstance))
                            {
                                _selectedElementId = firstElementId;
                                bCanExecute = true;
                            }
                        }
                    }
                }
            }
            args.CanExecute = bCanExecute;
        }

        protected override void ExecuteImpl(object sender, ExecutedEventArgs args)
        {

            UIApplication uiApp = sender as UIApplication;
            UIDocument uiDoc = uiApp?.ActiveUIDocument;
            // Guards both null and InvalidElementId, so nothing runs if CanExecuteImpl never
            // stored an element.
            if (_selectedElementId != null && !_selectedElementId.Equals(ElementId.InvalidElementId) && null != uiDoc)
            {
                try
                {
                    // The pane is put into check-for-changes mode and given default data for the
                    // document before it is shown, and all three steps come before the update
                    // begins.
                    DockablePaneHelper.GetInstance().ShowDuringCheckForChanges(true);
                    DockablePaneHelper.GetInstance().SetDefaultPaletteData(uiDoc.Document);
                    DockablePaneHelper.GetInstance().Show(uiApp);

                    // The update targets the element's type, not the instance; if the element is
                    // gone, linkedType is null and is passed on as such.
                    ElementId linkedType = uiDoc.Document?.GetElement(_selectedElementId)?.GetTypeId();
                    ExternalDataTypeManager.BeginUpdateLinkToLatestExternalData(uiDoc.Document, linkedType);
                }
                catch (Exception ex)
                {
                    // Exceptions from the pane or the update are logged only.
                    Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(ex.Message);

                }
            }
        }

        #endregion Methods

        #region Data members

        ElementId _selectedElementId;

        #endregion Data members
    }
}
