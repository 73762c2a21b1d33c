/*
 * Lets the user view and change the rule sets of the associations attached to one preselected
 * element. CanExecuteImpl looks first for associations in which the element is the external end,
 * and only if there are none for those in which it is the local end, caching the list with a flag
 * saying which end matched. ExecuteImpl shows RulesDialog on copies of those associations and,
 * after OK, writes back only those whose rule set id changed, inside one transaction and unit of
 * work. When no rule set changed, or the dialog is cancelled, neither is committed.
 */
using Autodesk.LightboxDB;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Linq;
using LightboxCoreImpl.UnitOfWork;
using Autodesk.LightboxUI.Properties;
using LCEngine = LightboxCore.Engine;
using LCModel = LightboxCore.Model;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace Autodesk.LightboxUI
{
    public class ApplicableRulesCmd : LBCmdBinding
    {
        #region Methods

        internal ApplicableRulesCmd(UIControlledApplication application) : base(application, "ID_COORDINATION_APPLICABLE_RULES")
        {
        }

        protected override void CanExecuteImpl(object sender, CanExecuteEventArgs args)
        {
            bool bCanExecute = false;
            UIDocument doc = (sender as UIApplication)?.ActiveUIDocument;
            if (doc != null && !doc.Document.IsFamilyDocument)
            {
                // Any exception during the lookups is logged and leaves the command disabled.
                try
                {
                    Selection sel = (sender as UIApplication).ActiveUIDocument.Selection;
                    if (null != sel)
                    {
                        var preselectedRefs = sel.GetReferences();
                        if (preselectedRefs.Count == 1)
                        {
                            // A non-empty project id is required before either lookup runs.
                            string strLightboxProjId = Autodesk.LightboxDB.RevitRepoStorageHelper.GetOrCreateLightboxProjectId(doc.Document);
                            if (!string.IsNullOrEmpty(strLightboxProjId))
                            {
                                Reference refElem = preselectedRefs.ToList().First();

                                int nExtRef = -1;
                                string strExternalId = null;
                                int extVer = 0;
                                Autodesk.LightboxDB.Utils.GetDataFor_Reference_ToExternalElement(doc.Document, refElem, out nExtRef, out strExternalId, out extVer);
                                // An element with external data but no associations falls through
                                // to the local lookup below.
                                if (nExtRef > -1 && !string.IsNullOrWhiteSpace(strExternalId))
                                {

                                    LightboxCore.Repository.IAssociationsRepository assocsRepo =
                                        LCEngine.GetAssociationsRepository(strLightboxProjId);
                                    if (null != assocsRepo)
                                    {
                                        IEnumerable<LightboxCore.Model.Association> assocs =
                                            assocsRepo.FindByExternalId(nExtRef, strExternalId);
                                        if (null != assocs && assocs.Any())
                                        {
                                            // ToList runs the query once and fixes the list and
                                            // the order that ExecuteImpl indexes.
                                            _assocs = assocs.ToList();
                                            _bFromLocal = false;
                                            bCanExecute = true;
                                        }
                                    }
                                }

                                // The local lookup runs only when the external one found nothing,
                                // so external associations win when both exist.
                                if (!bCanExecute)
                                {
                                    string strLocalId =
                                        Autodesk.LightboxDB.Utils.GetIdFor_Reference_ToLocalElement(doc.Document,
                                            refElem);
                                    if (!string.IsNullOrWhiteSpace(strLocalId))
                                    {
                                        LightboxCore.Repository.IAssociationsRepository assocsRepo =
                                            LCEngine.GetAssociationsRepository(strLightboxProjId);
                                        if (null != assocsRepo)
                                        {
                                            IEnumerable<LightboxCore.Model.Association> assocs =
                                                assocsRepo.FindByLocalId(strLocalId);
                                            if (null != assocs && assocs.Any())
                                            {
                                                _assocs = assocs.ToList();
                                                _bFromLocal = true;
                                                bCanExecute = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    Application.PostInHouseDbgWarn(ex.Message);
                }
            }
            args.CanExecute = bCanExecute;
        }

        protected override void ExecuteImpl(object sender, ExecutedEventArgs args)
        {
            UIDocument uiDoc = (sender as UIApplication)?.ActiveUIDocument;
            if (null != _assocs && null != uiDoc)
            {
                List<LCModel.Association> assocs = _assocs;
                List<LCModel.Association> clonedAssocs = new List<LCModel.Association>();
                // The dialog edits clones, so the originals keep their old RulesSetId for the
                // comparison below and stay untouched on cancel.
                foreach (var assoc in assocs)
                {
                    clonedAssocs.Add(new LCModel.Association(assoc.LocalId, assoc.ReferenceId, assoc.ExternalId, assoc.RulesSetId, assoc.Version));
                }

                string lbProjId = Autodesk.LightboxDB.RevitRepoStorageHelper.GetOrCreateLightboxProjectId(uiDoc.Document);

                using (Transaction t = new Transaction(uiDoc.Document, Resources.String_EditAssociation))
                {
                    t.Start();

                    using (UnitOfWork uow = new UnitOfWork(lbProjId, RevitRepoStorageHelper.Instance))
                    {
                        // _bFromLocal tells the dialog which end of the associations the selected
                        // element was.
                        RulesDialog rd = new RulesDialog(sender as UIApplication, clonedAssocs, _bFromLocal);

                        //if rules are being altered save the changes
                        if (rd.ShowDialog().GetValueOrDefault())
                        {
                            //check if something changed
                            bool bSomethingChanged = false;
                            List<bool> bShouldUpdateAssociation = new List<bool>();
                            // Both lists are indexed with the same i, so the dialog must leave
                            // clonedAssocs in the same order with at least as many items. Only
                            // RulesSetId is compared: with ids [1, 2, 3] before and [1, 5, 3]
                            // after, the flags are [false, true, false].
                            for (int i = 0; i < assocs.Count; ++i)
                            {
                                if (assocs[i].RulesSetId != clonedAssocs[i].RulesSetId)
                                {
                                    bSomethingChanged = true;
                                    bShouldUpdateAssociation.Add(true);
                                    continue;
                                }

                                bShouldUpdateAssociation.Add(false);
                            }

                            if (bSomethingChanged)
                            {
                                LightboxCore.Repository.IAssociationsRepository assocsRepo = LCEngine.GetAssociationsRepository(lbProjId);
                                if (null != assocsRepo)
                                {
                                    for (int i = 0; i < assocs.Count; ++i)
                                    {
                                        //update only modified associations
                                        if (bShouldUpdateAssociation[i])
                                        {
                                            // Only the rule set id is copied back from the clone;
                                            // other edits to the clone are dropped. In the example
                                            // only the second association is updated, to 5.
                                            assocs[i].RulesSetId = clonedAssocs[i].RulesSetId;

                                            assocsRepo.Update(assocs[i]);
                                        }
                                    }
                                }

                                // The unit of work commits before the transaction; without a
                                // change neither runs, and disposing the started transaction rolls
                                // it back.
                                uow.Commit();
                                t.Commit();
                            }
                        }
                    }
                }
            }
        }

        #endregion Methods

        #region Data members

        /// <summary>
        /// Filled only when CanExecuteImpl finds associations; ExecuteImpl does nothing while it is
        /// null.
        /// </summary>
        List<LightboxCore.Model.Association> _assocs;
        /// <summary>
        /// True when the associations were found by the element's local id, false when found by its
        /// external id.
        /// </summary>
        private bool _bFromLocal;

        #endregion Data members
    }
}
