/*
 * Creates an association between an element of a linked document and an element of the host
 * document, with rules chosen in a dialog. CanExecuteImpl accepts exactly one preselected
 * reference to an external element that has no association yet, and caches its reference, external
 * reference index, external id and version in fields. ExecuteImpl reads those fields after the
 * user picks the host target, checks the target, and either posts a Revit failure or builds the
 * association and shows RulesDialog. Everything runs inside one Revit transaction around one unit
 * of work, and both are committed or cancelled together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using Autodesk.LightboxDB;
using LightboxCoreImpl.UnitOfWork;
using Autodesk.LightboxUI.logger;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI.Selection;

using Autodesk.LightboxUI.Filters;
using Autodesk.LightboxUI.Properties;
using Autodesk.LightboxUI.Util;
using Autodesk.Revit.Exceptions;
using Application = Autodesk.Revit.ApplicationServices.Application;
using LCEngine = LightboxCore.Engine;
using LCModel = LightboxCore.Model;

namespace Autodesk.LightboxUI
{
    public class AddAssociationCmd : LBCmdBinding
    {
        #region Methods

        internal AddAssociationCmd(UIControlledApplication application) : base(application, "ID_COORDINATION_ADD_ASSOCIATION")
        {
        }

        protected override void CanExecuteImpl(object sender, CanExecuteEventArgs args)
        {
            bool bCanExecute = false;

            UIDocument doc = (sender as UIApplication)?.ActiveUIDocument;
            if (doc != null && !doc.Document.IsFamilyDocument)
            {
                Selection sel = (sender as UIApplication).ActiveUIDocument.Selection;
                if (null != sel)
                {
                    var preselectedRefs = sel.GetReferences();
                    if (preselectedRefs.Count == 1)
                    {
                        Reference refElem = preselectedRefs.ToList()[0];

                        //check if the reference is towards an element from linked documents indeed
                        string strExtId = ExternalDataTypeManager.GetOriginalExternalId(doc.Document, refElem);
                        // An empty original external id means the reference does not point to
                        // external data, so the command stays disabled.
                        if (!string.IsNullOrEmpty(strExtId))
                        {
                            int nExtRef = -1;
                            string strExternalId = "";
                            int extVer = 0;
                            Autodesk.LightboxDB.Utils.GetDataFor_Reference_ToExternalElement(doc.Document, refElem, out nExtRef, out strExternalId, out extVer);
                            // nExtRef stays -1 when no external reference index is found; both a
                            // valid index and a non-blank id are needed to search associations.
                            if (nExtRef > -1 && !string.IsNullOrWhiteSpace(strExternalId))
                            {
                                string strLightboxProjId = Autodesk.LightboxDB.RevitRepoStorageHelper.GetOrCreateLightboxProjectId(doc.Document);

                                LightboxCore.Repository.IAssociationsRepository assocsRepo = LCEngine.GetAssociationsRepository(strLightboxProjId);

                                //check if the external element is already associated
                                var assocs = assocsRepo.FindByExternalId(nExtRef, strExternalId);
                                // An external element that already has any association disables
                                // the command, so only unassociated sources can start a new one.
                                if (null == assocs || !assocs.Any())
                                {
                                    // These four fields are the only hand-off to ExecuteImpl,
                                    // which reads them after its own separate pick.
                                    _selectedReference = refElem;
                                    _nSelExternalRef = nExtRef;
                                    _strSelExternalId = strExternalId;
                                    _selExternalRefVer = extVer;

                                    bCanExecute = true;
                                }
                            }
                        }
                    }
                }
            }
            args.CanExecute = bCanExecute;
        }

        protected override void ExecuteImpl(object sender, ExecutedEventArgs args)
        {
            UIDocument uiDoc = (sender as UIApplication)?.ActiveUIDocument;
            if (null != _selectedReference && null != uiDoc)
            {
                TargetElementSelectionFilter filter = new TargetElementSelectionFilter();
                // Cancelling this pick makes Revit throw, and the exception is not caught here
                // because the try block starts further down.
                Reference reference = (sender as UIApplication).ActiveUIDocument.Selection.PickObject(ObjectType.Element, filter, Resources.String_AddAssociationStatusBarText);

                if (null != reference)
                {
                    //deselect the association source element
                    uiDoc.Selection.SetReferences(new List<Reference>());
                    // The source selection is cleared before the transaction starts, so it stays
                    // cleared even when the association is later rolled back.
                    uiDoc.RefreshActiveView();

                    string lbProjId = Autodesk.LightboxDB.RevitRepoStorageHelper.GetOrCreateLightboxProjectId(uiDoc.Document);

                    using (Transaction t = new Transaction(uiDoc.Document, Resources.String_AddAssociation))
                    {
                        t.Start();

                        //act as if committed association
                        bool bCommitted = true;

                        // The unit of work is opened inside the started transaction and, on the
                        // normal path, committed just before it.
                        using (UnitOfWork uow = new UnitOfWork(lbProjId, RevitRepoStorageHelper.Instance))
                        {
                            FailureMessage failureMessage = null;
                            RulesDialog rd = null;
                            try
                            {

                                //make sure the target element belongs to the host document
                                if (!filter.ValidSelection(uiDoc.Document, reference))
                                {
                                    // ValidSelection rechecks that the picked target lives in the
                                    // host document; this failure still lets the transaction
                                    // commit because bCommitted stays true.
                                    failureMessage = new FailureMessage(Autodesk.LightboxDB.RvtFailureMessages.CanNotCreateAssociationTargetNotInHostDoc);
                                }
                                else
                                {
                                    string strTargetId =
                                        Autodesk.LightboxDB.Utils.GetIdFor_Reference_ToLocalElement(
                                            uiDoc.Document, reference);
                                    // A blank local id for the target, or source fields left at
                                    // their defaults, produces the generic cannot-create failure
                                    // instead.
                                    if (!string.IsNullOrWhiteSpace(strTargetId) && _nSelExternalRef > -1 &&
                                        !string.IsNullOrWhiteSpace(_strSelExternalId))
                                    {
                                        LightboxCore.Repository.IAssociationsRepository assocsRepo =
                                            LCEngine.GetAssociationsRepository(lbProjId);
                                        if (null != assocsRepo)
                                        {

                                            //check if the local element is already associated
                                            var assocs = assocsRepo.FindByLocalId(strTargetId);
                                            bool bAlreadyAssociated = false;
                                            if (null != assocs)
                                            {
                                                foreach (var assoc in assocs)
                                                {
                                                    // Only the reference index is compared, so a target
                                                    // already tied to any element of the same linked
                                                    // reference is refused: with an existing (ref 2,
                                                    // "X"), a source of (ref 2, "Y") fails while (ref 4,
                                                    // "Y") goes on.
                                                    if (assoc.ReferenceId == _nSelExternalRef)
                                                    {
                                                        bAlreadyAssociated = true;
                                                        break;
                                                    }
                                                }
                                            }

                                            if (bAlreadyAssociated)
                                            {
                                                failureMessage =
                                                    new FailureMessage(Autodesk.LightboxDB.RvtFailureMessages
                                                        .CanNotCreateAssociationSourceElementAssociationAlreadyExists);
                                            }
                                            else
                                            {
                                                int ruleSetId = -1; // new association, add rules dialog to set custom rules

                                                // The constructor arguments are local id, reference
                                                // index, external id, rule set id and version, in
                                                // the same order ApplicableRulesCmd uses when
                                                // cloning.
                                                LCModel.Association toAdd = new LCModel.Association(strTargetId,
                                                    _nSelExternalRef,
                                                    _strSelExternalId, ruleSetId, _selExternalRefVer);
                                                var newAssociations = new List<LCModel.Association>() { toAdd };

                                                // The dialog receives the one-item list and false,
                                                // and is kept in rd so the catch block can close it
                                                // if it is still showing.
                                                rd = new RulesDialog(sender as UIApplication, newAssociations, false);

                                                //if rules are being altered save the assciation
                                                if (rd.ShowDialog().GetValueOrDefault())
                                                {
                                                    // The external object's changes are acknowledged as
                                                    // soon as the association is added, within the same
                                                    // unit of work.
                                                    LightboxCore.AssociationsRepoHelper.AddAssociation(lbProjId, toAdd);

                                                    LCEngine.ChangesTracker.AcknowledgeObjectChanges(
                                                        lbProjId, toAdd.ReferenceId, toAdd.ExternalId);
                                                }
                                                else
                                                {
                                                    // Cancelling the dialog is the only path that sets
                                                    // this false, which rolls back both the unit of work
                                                    // and the transaction.
                                                    bCommitted = false;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        failureMessage = new FailureMessage(Autodesk.LightboxDB.RvtFailureMessages.CanNotCreateAssociation);
                                    }
                                }
                                if (null != failureMessage)
                                {
                                    // Both source and target are marked as failing elements so
                                    // Revit can point at them with the message.
                                    ICollection<ElementId> fai = new List<ElementId>();
                                    fai.Add(_selectedReference.ElementId);
                                    fai.Add(reference.ElementId);
                                    failureMessage.SetFailingElements(fai);

                                    // PostFailure runs inside the open transaction, so Revit
                                    // reports the failure when the transaction is committed below.
                                    uiDoc.Document.PostFailure(failureMessage);
                                }
                                if (bCommitted)
                                {
                                    uow.Commit();
                                    t.Commit();
                                }
                                else
                                {
                                    // Cancel runs before RollBack, mirroring the commit order
                                    // above.
                                    uow.Cancel();
                                    t.RollBack();
                                }
                            }
                            catch (System.Exception ex)
                            {
                                // Any exception is logged and the transaction rolled back if it is
                                // still started; the unit of work is left to its Dispose.
                                Application.PostInHouseDbgWarn(ex.Message);
                                if (t.GetStatus() == TransactionStatus.Started)
                                {
                                    t.RollBack();
                                }

                                // Closes the rules dialog if the exception left it open.
                                if (rd != null && rd.IsVisible)
                                {
                                    rd.Close();
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion Methods

        #region Data members

        /// <summary>
        /// Set only by CanExecuteImpl; ExecuteImpl does nothing while it is null.
        /// </summary>
        private Reference _selectedReference;
        private string _strSelExternalId;
        /// <summary>
        /// -1 means no external reference index, matching the -1 test in ExecuteImpl.
        /// </summary>
        private int _nSelExternalRef = -1;
        private int _selExternalRefVer = 0;

        #endregion Data members
    }
}
