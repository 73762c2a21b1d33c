/*
 * Links analytical elements to physical ones through Revit's
 * AnalyticalToPhysicalAssociationManager, starting from a single preselected element.
 * CanExecuteImpl enables the command only for that one element and stores its reference.
 * ExecuteImpl uses the stored reference to seed a multi-pick, sorts the picked elements into
 * physical and analytical sets, and adds the association in its own transaction. The original
 * single selection is restored afterwards.
 */
using System.Collections.Generic;
using System.Linq;

using Autodesk.LightboxDB;
using Autodesk.LightboxUI.logger;

using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

using Autodesk.LightboxUI.Filters;
using Autodesk.LightboxUI.Properties;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace Autodesk.LightboxUI
{
    internal class AddAnalytical2PhysicalRelationCmd : LBCmdBinding
    {
        #region Members

        /// <summary>
        /// Set by CanExecuteImpl and read by ExecuteImpl, so ExecuteImpl depends on CanExecuteImpl
        /// having run for the current selection.
        /// </summary>
        private Reference _selectedReference;

        #endregion Members

        #region Methods

        internal AddAnalytical2PhysicalRelationCmd(UIControlledApplication application) : base(application, "ID_COORDINATION_ADD_LOCAL_ASSOCIATION")
        {
        }

        protected override void CanExecuteImpl(object sender, Autodesk.Revit.UI.Events.CanExecuteEventArgs args)
        {
            bool bCanExecute = false;
            UIDocument doc = (sender as UIApplication)?.ActiveUIDocument;
            // The command stays disabled in family documents and whenever the
            // EnableOldAnalyticalModel debug mode is on.
            if (doc != null && doc.Document != null && !doc.Document.IsFamilyDocument &&
                !Application.IsDebugModeSet("EnableOldAnalyticalModel"))
            {
                Selection sel = doc.Selection;
                if (null != sel)
                {
                    var preselectedRefs = sel.GetReferences();
                    // Exactly one preselected reference is required; zero or several leave the
                    // command disabled.
                    if (preselectedRefs.Count == 1)
                    {
                        Reference refElem = preselectedRefs.ToList().First();
                        Element selectedElement = doc.Document.GetElement(refElem.ElementId);
                        if (selectedElement != null)
                        {
                            AnalyticalPhysicalSelectionFilter selFilter =
                                new AnalyticalPhysicalSelectionFilter(true, false, true);
                            bCanExecute = selFilter.AllowElement(selectedElement);
                            if (bCanExecute)
                            {
                                _selectedReference = refElem;
                            }
                        }

                    }
                }
            }
            args.CanExecute = bCanExecute;
        }

        protected override void ExecuteImpl(object sender, Autodesk.Revit.UI.Events.ExecutedEventArgs args)
        {
            UIDocument uiDoc = (sender as UIApplication)?.ActiveUIDocument;
            if (null != _selectedReference && null != uiDoc)
            {
                IList<Reference> preSelectedReferences = new List<Reference>();
                preSelectedReferences.Add(_selectedReference);
                // The stored reference is passed as the preselection, and its element id is handed
                // to the filter, so the pick starts from that element.
                IList<Reference> lstRefs = uiDoc.Selection.PickObjects(
                    ObjectType.Element,
                    new AnalyticalPhysicalSelectionFilter(true, true, true, null, _selectedReference.ElementId), Resources.String_PickElements, preSelectedReferences);
                // HashSets keep each element id once, even if the pick returns it twice.
                HashSet<ElementId> analyticalEltIds = new HashSet<ElementId>();
                HashSet<ElementId> physicalEltIds = new HashSet<ElementId>();
                bool bSelectedAnalytical = false;
                if (null != lstRefs)
                {
                    foreach (Reference p_r in lstRefs)
                    {
                        // Physical is tested first, so an element that passes both tests lands
                        // only in the physical set; elements passing neither are ignored.
                        if (AnalyticalToPhysicalAssociationManager.IsPhysicalElement(uiDoc.Document, p_r.ElementId))
                        {
                            physicalEltIds.Add(p_r.ElementId);
                        }
                        else if (AnalyticalToPhysicalAssociationManager.IsAnalyticalElement(uiDoc.Document, p_r.ElementId))
                        {
                            analyticalEltIds.Add(p_r.ElementId);
                            if (!bSelectedAnalytical && p_r.ElementId == _selectedReference.ElementId)
                                bSelectedAnalytical = true;
                        }
                    }
                }
                // The starting element is added to the analytical set even when the user
                // deselected it during the pick.
                if (!bSelectedAnalytical)
                {
                    analyticalEltIds.Add(_selectedReference.ElementId);
                }
                using (Transaction t = new Transaction(uiDoc.Document, Resources.String_Analytical2PhysicalRelation))
                {
                    t.Start();
                    AnalyticalToPhysicalAssociationManager aaam =
                        AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(uiDoc
                            .Document);
                    // With no manager the transaction is disposed without Commit, which rolls it
                    // back in Revit.
                    if (aaam != null)
                    {
                        aaam.AddAssociation(analyticalEltIds, physicalEltIds);
                        t.Commit();
                    }
                }
                //select back the previously selected single reference
                uiDoc.Selection.SetReferences(new List<Reference>() { _selectedReference });
                // Redraws the view so the restored single selection shows.
                uiDoc.RefreshActiveView();
            }
        }

        #endregion Methods
    }
}
