/*
 * Lets the user pick a source element, which may sit inside a linked model, and a target element,
 * then records a Lightbox association between them under the first rule the engine reports. Inside
 * one Revit transaction it gets the Lightbox project id, finds or creates a rules set holding that
 * rule, and makes sure a reference entry for the local project exists. It then stores an
 * Association built from both element ids, the rules set id and the reference's last known
 * version. When no rule exists, or the local reference or an element id cannot be resolved, a
 * failure naming both picked elements is posted before commit. Execute returns Succeeded on every
 * path; exceptions are reported, and the transaction is rolled back if it is still open.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.Attributes;
using LightboxCore;
using Autodesk.LightboxDB;
using LCModel = LightboxCore.Model;
using Repository = LightboxCore.Repository;

namespace Autodesk.LightboxUI
{
    /// <summary>
    /// Manual transaction mode means Revit opens no transaction around this command, so Execute
    /// starts and commits its own below.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
        [Journaling(JournalingMode.UsingCommandData)]
    public class AddSourceTargetAssociationCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIDocument revitDoc = commandData.Application.ActiveUIDocument;
            try
            {
                // PickObject throws when the user presses Esc, so cancelling this pick or any
                // later one ends in the outer catch, and the command still returns Succeeded.
                Reference rSource = revitDoc.Selection.PickObject(ObjectType.Subelement, "Select the source element for the association:");
                if (rSource != null)
                {
                    Element elemSource = revitDoc.Document.GetElement(rSource);
                    if (elemSource != null)
                    {
                        // A Subelement pick on a link instance yields only the link itself. The
                        // second pick with LinkedElement replaces rSource with a reference to the
                        // element inside the linked model.
                        if (elemSource is RevitLinkInstance)
                        {
                            rSource = revitDoc.Selection.PickObject(ObjectType.LinkedElement, "Select the linked element to be the source for the association:");
                        }
                    }

                    if (rSource != null)
                    {
                        Reference rTarget = revitDoc.Selection.PickObject(ObjectType.Element, "Select the target element for the association:");
                        if (rTarget != null)
                        {
                            using (Transaction t = new Transaction(revitDoc.Document, Properties.Resources.String_AddAssociation))
                            {
                                t.Start();
                                // Stays null on success. Any branch that sets it causes a failure
                                // to be posted below, and the transaction is still committed.
                                FailureMessage errorMessage = null;
                                try
                                {
                                    // Add reference for local Revit model if it doesn't exist
                                    string projectId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(revitDoc.Document);

                                    // Guid.Empty stands for "no rule". When rules are available,
                                    // only the first id from GetRulesIds is used; for example, ids
                                    // [A, B] give A.
                                    Guid ruleId = Guid.Empty;
                                    if (Engine.RulesManager != null
                                        && Engine.RulesManager.GetRulesIds().Count > 0)
                                    {
                                        ruleId = Engine.RulesManager.GetRulesIds()[0];
                                    }

                                    if (ruleId != Guid.Empty)
                                    {
                                        // Get the rule set id
                                        int ruleSetId = -1;
                                        Repository.IRulesSetsRepository ruleSetRepo = Engine.GetRulesSetRepository(projectId);
                                        if (null != ruleSetRepo)
                                        {
                                            // A negative result means no stored rules set matches
                                            // the list {ruleId}, so a new set holding just that
                                            // rule is added and its Id is taken.
                                            ruleSetId = ruleSetRepo.FindRulesSetId(new List<Guid> { ruleId });
                                            if (0 > ruleSetId)
                                            {
                                                LCModel.RulesSet newX = ruleSetRepo.Add(new LCModel.RulesSet() { Rules = new List<Guid>() { ruleId } });
                                                if (null != newX)
                                                {
                                                    ruleSetId = newX.Id;
                                                }
                                            }
                                        }

                                        if (ruleSetId > -1)
                                        {
                                            // Both ids are computed with the local-element helper,
                                            // including the source reference from the
                                            // linked-element pick. A null from either id sends
                                            // execution to the CanNotCreateAssociation failure.
                                            string uidTargetElement = Utils.GetIdFor_Reference_ToLocalElement(revitDoc.Document, rTarget);
                                            string uidSourceElement = Utils.GetIdFor_Reference_ToLocalElement(revitDoc.Document, rSource);
                                            Repository.IReferencesRepository referencesRepo = Engine.GetReferencesRepository(projectId);
                                            if (null != referencesRepo)
                                            {
                                                // The local project reference is looked up by the id
                                                // the helper returns and is created if missing.
                                                // localRefId is then reread from the entry so that
                                                // it matches a newly created reference.
                                                int localRefId = ReferencesRepoHelper.GetLocalProjectReferenceId(projectId);
                                                LCModel.Reference localRef = ReferencesRepoHelper.FindReference(projectId, localRefId);
                                                if (null == localRef)
                                                {
                                                    localRef = ReferencesRepoHelper.AddReferenceForLocalProject(projectId);
                                                }

                                                if (null != localRef)
                                                {
                                                    localRefId = localRef.Id;
                                                    if (uidTargetElement != null && uidSourceElement != null)
                                                    {
                                                        Repository.IAssociationsRepository assocRepo = Engine.GetAssociationsRepository(projectId);
                                                        if (null != assocRepo)
                                                        {
                                                            Repository.IReferencesRepository refsRepo = Engine.GetReferencesRepository(projectId);
                                                            if (null != refsRepo)
                                                            {
                                                                // The local reference's LastKnownVersion is copied
                                                                // into the association. It stays 0 when the entry
                                                                // cannot be found by id.
                                                                int lastKnownVersion = 0; // default value when checking for known versions
                                                                LCModel.Reference refEntry = refsRepo.FindById(localRefId);
                                                                if (refEntry != null)
                                                                {
                                                                    lastKnownVersion = refEntry.LastKnownVersion;
                                                                }
                                                                // The target id goes in the first slot and the
                                                                // source id in the third. Changing that order
                                                                // changes which element is stored in which role.
                                                                AssociationsRepoHelper.AddAssociation(projectId, new LCModel.Association(uidTargetElement, localRefId, uidSourceElement, ruleSetId, lastKnownVersion));
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        errorMessage = new FailureMessage(RvtFailureMessages.CanNotCreateAssociation);
                                                    }  
                                                }
                                                else
                                                {
                                                    errorMessage = new FailureMessage(RvtFailureMessages.CanNotCreateAssociation);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        errorMessage = new FailureMessage(RvtFailureMessages.CanNotCreateAssociationNoRuleAvailable);
                                    }

                                    if (errorMessage != null)
                                    {
                                        // Both picked elements are attached to the failure so that
                                        // Revit can point the user at them when it shows the
                                        // message.
                                        ICollection<ElementId> failedElements = new List<ElementId>();
                                        failedElements.Add(rSource.ElementId);
                                        failedElements.Add(rTarget.ElementId);
                                        errorMessage.SetFailingElements(failedElements);
                                        // Revit processes a posted failure when the transaction
                                        // commits, which is why Commit still runs after posting.
                                        revitDoc.Document.PostFailure(errorMessage);
                                    }

                                    t.Commit();
                                }
                                catch (Exception ex)
                                {
                                    Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(ex.Message, "Alex Turner", "2021/07/26");
                                    // Rollback runs only while the transaction is still open. If
                                    // the exception came after Commit, the status is no longer
                                    // Started.
                                    if (TransactionStatus.Started == t.GetStatus())
                                    {
                                        t.RollBack();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Also catches the exceptions raised when a pick is cancelled; nothing is written
                // in that case.
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(ex.Message, "Alex Turner", "2021/07/26");
            }

            // Succeeded is returned even after an error or a cancel, and the message parameter is
            // never set.
            return Result.Succeeded;
        }
    }
}
