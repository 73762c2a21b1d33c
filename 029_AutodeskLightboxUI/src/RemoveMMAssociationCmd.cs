/*
 * Removes every association that involves a picked element from the Lightbox repositories. The
 * user picks any element. Inside one Revit transaction and one Lightbox unit of work, the code
 * resolves the project's local reference, creating it if needed, finds the associations where the
 * element appears on the local or the external side, and removes both sets. Both are committed at
 * the end, and exceptions are logged and end in a rollback.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

using Autodesk.LightboxDB;

using Autodesk.Revit.ApplicationServices;

using System.Linq;

namespace Autodesk.LightboxUI
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    [Journaling(JournalingMode.NoCommandData)] // Ignore external data if any.
    public class RemoveMMAssociationCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            try
            {
                // No selection filter is passed, so any element type can be picked. Cancelling the
                // pick throws, and the outer catch handles it.
                Reference referencePhysical = uidoc.Selection.PickObject(ObjectType.Element, "Select the element to remove associations for:");

                if (null != referencePhysical)
                {
                    // The transaction is opened before any repository lookup because the local
                    // reference may be created inside it.
                    using (Transaction tx = new Transaction(uidoc.Document, Properties.Resources.String_RemoveAssociations))
                    {
                        tx.Start();
                        bool finalCommit = true;
                        string lightboxProjectId = Autodesk.LightboxDB.RevitRepoStorageHelper.GetOrCreateLightboxProjectId(uidoc.Document);
                        using (var unitOfWork = new LightboxCoreImpl.UnitOfWork.UnitOfWork(lightboxProjectId, Autodesk.LightboxDB.RevitRepoStorageHelper.Instance))
                        {
                            FailureMessage failureMessageToShow = null;
                            try
                            {

                                string localElemId = Autodesk.LightboxDB.Utils.GetIdFor_Reference_ToLocalElement(uidoc.Document, referencePhysical);
                                LightboxCore.Repository.IReferencesRepository refsRepo =  LightboxCore.Engine.GetReferencesRepository(lightboxProjectId);
                                if (null != refsRepo)
                                {
                                    int localRefId = LightboxCore.ReferencesRepoHelper.GetLocalProjectReferenceId(lightboxProjectId);
                                    LightboxCore.Model.Reference localRef = LightboxCore.ReferencesRepoHelper.FindReference(lightboxProjectId, localRefId);
                                    // Unlike the association-editing command, a missing local
                                    // reference is created here rather than ending the command.
                                    if (null == localRef)
                                    {
                                        localRef = LightboxCore.ReferencesRepoHelper.AddReferenceForLocalProject(lightboxProjectId);
                                    }

                                    if (null != localRef)
                                    {
                                        // The id is taken from the found or newly created
                                        // reference, so later lookups use the reference that
                                        // actually exists.
                                        localRefId = localRef.Id;

                                        // associations should have local refs
                                        if (!string.IsNullOrEmpty(localElemId))
                                        {

                                            IEnumerable<LightboxCore.Model.Association> assocs = null;
                                            IEnumerable<LightboxCore.Model.Association> externalAssocs = null;

                                            LightboxCore.Repository.IAssociationsRepository assocsRepo = LightboxCore.Engine.GetAssociationsRepository(lightboxProjectId);
                                            if (null != assocsRepo)
                                            {
                                                // Fills both sequences through ref parameters:
                                                // associations where the element is on the local
                                                // side and associations where it is on the external
                                                // side. Either may remain null.
                                                Autodesk.LightboxDB.RevitAssociationsHelper.FindLocalAndExternalAssociations(lightboxProjectId,
                                                                                                                   localRefId,
                                                                                                                   assocsRepo,
                                                                                                                   localElemId,
                                                                                                                   ref assocs,
                                                                                                                   ref externalAssocs);

                                                if (null != assocs && assocs.Any())
                                                {
                                                    // Each non-empty set is removed separately; an empty
                                                    // or null set is skipped.
                                                    assocsRepo.RemoveRange(assocs);
                                                }

                                                if (null != externalAssocs && externalAssocs.Any())
                                                {
                                                    assocsRepo.RemoveRange(externalAssocs);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            Application.PostInHouseDbgWarn("Invalid selection for Lightbox project", "Jordan Miller", "2021/10/25");
                                        }
                                    }
                                    else
                                    {
                                        // Shown when no local reference exists and none could be
                                        // created.
                                        System.Windows.MessageBox.Show("No Lightbox project reference for current Revit model. This might meen that no association has been created in the model!");
                                    }
                                }

                                if (null != failureMessageToShow)
                                {
                                    ICollection<ElementId> failingElements = new List<ElementId>();
                                    failingElements.Add(referencePhysical.ElementId);
                                    failureMessageToShow.SetFailingElements(failingElements);
                                    uidoc.Document.PostFailure(failureMessageToShow);
                                }

                                // Repository changes are committed through the unit of work first,
                                // then the Revit transaction is committed.
                                if (finalCommit)
                                {
                                    unitOfWork.Commit();
                                    tx.Commit();
                                }
                                else
                                {
                                    unitOfWork.Cancel();
                                    tx.RollBack();
                                }
                            }
                            catch (Exception ex)
                            {
                                // Logs the exception and rolls back the transaction only if it is
                                // still in the Started state.
                                Application.PostInHouseDbgWarn(ex.Message, "Jordan Miller", "2021/10/08");
                                if (TransactionStatus.Started == tx.GetStatus())
                                {
                                    tx.RollBack();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Application.PostInHouseDbgWarn(ex.Message, "Jordan Miller", "2021/10/08");
            }

            // Returns Succeeded on every path, including cancelled picks and logged exceptions.
            return Result.Succeeded;
        }
    }
}
