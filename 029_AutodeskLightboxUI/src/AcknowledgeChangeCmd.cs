/*
 * Acknowledges pending changes for every association tied to one element the user picks, either as
 * its local end or as an element of a linked document. The lookup tries the element's local id
 * first and reads its external reference index, id and version only when there is no local id.
 * Matching associations are grouped by reference id so each external object is acknowledged once,
 * inside one Revit transaction wrapping one unit of work. A message box appears whenever nothing
 * was acknowledged, and the command reports success in every case.
 */
using Autodesk.LightboxDB;
using Autodesk.LightboxDB.Util;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using LightboxCoreImpl.UnitOfWork;
using Autodesk.LightboxUI.Filters;
using Autodesk.LightboxUI.Properties;
using LightboxCore;
using Autodesk.LightboxUI.Util;

namespace Autodesk.LightboxUI
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    [Journaling(JournalingMode.UsingCommandData)]
    public class AcknowledgeChangeCmd : IExternalCommand
    {

        public Autodesk.Revit.UI.Result Execute(Autodesk.Revit.UI.ExternalCommandData commandData,
              ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            UIDocument uiDoc = commandData.Application.ActiveUIDocument;
            Document doc = uiDoc.Document;

            // Cancelling this pick makes Revit throw an exception, which Execute does not catch,
            // so the command ends there.
            Reference reference = uiDoc.Selection.PickObject(ObjectType.Element, "Select an element of the association");

            bool changeAcknowledged = false;
            if (null != reference)
            {
                Element selectedElement = doc.GetElement(reference);
                if (null != reference)
                {
                    // The same project id selects both repositories below and the unit of work, so
                    // every read and write targets one Lightbox project.
                    string lbProjId = Autodesk.LightboxDB.RevitRepoStorageHelper.GetOrCreateLightboxProjectId(uiDoc.Document);

                    LightboxCore.Repository.IAssociationsRepository assocRepo = LightboxCore.Engine.GetAssociationsRepository(lbProjId);
                    LightboxCore.Repository.IReferencesRepository refRepo = LightboxCore.Engine.GetReferencesRepository(lbProjId);

                    if (null != assocRepo && null != refRepo)
                    {

                        IEnumerable<LightboxCore.Model.Association> assocs = null;

                        //try local associations first
                        string localId = Autodesk.LightboxDB.Utils.GetIdFor_Reference_ToLocalElement(uiDoc.Document, reference);
                        if (null != localId && !string.IsNullOrEmpty(localId))
                        {
                            assocs = assocRepo.FindByLocalId(localId);
                        }
                        else
                        {
                            //try external assocs
                            int extRef = -1;
                            string externalId = null;
                            int extVer = 0;
                            // extRef stays -1 and externalId stays null when the reference does
                            // not reach an external element, and the next test then leaves assocs
                            // null.
                            Autodesk.LightboxDB.Utils.GetDataFor_Reference_ToExternalElement(uiDoc.Document, reference, out extRef, out externalId, out extVer);
                            if (extRef > -1 && !string.IsNullOrEmpty(externalId))
                            {
                                assocs = assocRepo.FindByExternalId(extRef, externalId);
                            }
                        }

                        // assocs stays null when neither lookup ran, which skips the transaction
                        // and leaves changeAcknowledged false.
                        if (null != assocs)
                        {
                            // Grouping drops duplicates: associations (3, "A"), (3, "A") and (5,
                            // "B") become {3: {A}, 5: {B}}, giving two acknowledge calls instead
                            // of three.
                            Dictionary<int, HashSet<string>> refId2ExtIds = new Dictionary<int, HashSet<string>>();
                            //group the associations by refId
                            foreach (var assoc in assocs)
                            {
                                int refId = assoc.ReferenceId;

                                HashSet<string> extIds = null;
                                refId2ExtIds.TryGetValue(refId, out extIds);
                                if (null == extIds)
                                {
                                    extIds = new HashSet<string>();
                                    refId2ExtIds[refId] = extIds;
                                }

                                extIds.Add(assoc.ExternalId);
                            }

                            // The transaction opens even when the groups are empty and is then
                            // committed with nothing acknowledged.
                            using (Transaction t = new Transaction(uiDoc.Document, Resources.String_AcknowledgeChange))
                            {
                                t.Start();

                                using (UnitOfWork uow = new UnitOfWork(lbProjId, RevitRepoStorageHelper.Instance))
                                {
                                    foreach (var p in refId2ExtIds)
                                    {
                                        //Should be only one refId...
                                        foreach (string extId in p.Value)
                                        {
                                            // Set only inside the loop, so an empty association
                                            // list leaves it false and triggers the message below.
                                            changeAcknowledged = true;
                                            LightboxCore.Engine.ChangesTracker.AcknowledgeObjectChanges(lbProjId, p.Key, extId);
                                        }
                                    }

                                    // The unit of work is committed before the Revit transaction
                                    // that encloses it.
                                    uow.Commit();
                                    t.Commit();
                                }
                            }
                           
                        }

                    }

                }
            }

            if (!changeAcknowledged)
            {
                System.Windows.MessageBox.Show("Changes were not acknowledged. Maybe incorrect element selected?", "Lightbox");
            }

            return Autodesk.Revit.UI.Result.Succeeded;
        }
    }
}
