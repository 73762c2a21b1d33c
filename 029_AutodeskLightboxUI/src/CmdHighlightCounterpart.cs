/*
 * Highlights the counterparts of a picked face's element by turning Lightbox association records
 * into Revit references and selecting them. The pick is first treated as a local element, and each
 * association whose local id matches is resolved to its external element. That element may be in
 * the same document, in a loaded cloud model, or in a linked Revit file whose path is stored as
 * the reference's project id. When no local id comes back, the pick is treated as the external
 * side: on a link instance the user may pick an element inside the link, and associations found by
 * external id lead back to elements of this document. The collected references become the
 * selection; if there are none, a message box says no counterpart was found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LightboxCore;
using Autodesk.LightboxDB;
using LCModel = LightboxCore.Model;
using LCRepo = LightboxCore.Repository;

namespace Autodesk.LightboxUI
{
    /// <summary>
    /// Manual transaction mode is declared, but the command only reads data and changes the
    /// selection, so it opens no transaction.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
        [Journaling(JournalingMode.UsingCommandData)]
    public class CmdHighlightCounterpart : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIDocument revitDoc = commandData.Application.ActiveUIDocument;

            // Every resolved counterpart is collected here and applied as one selection at the
            // end. If an exception occurs partway, what was gathered before it is still selected.
            IList<Reference> highlightedObjects = new List<Reference>();
            Dictionary<Document, ICollection<ElementId>> highlightedElements = new Dictionary<Document, ICollection<ElementId>>();
            try
            {
                // A face pick gives a geometry reference. The same reference is used first for the
                // local id lookup and, if that yields nothing, for the external lookup. Pressing
                // Esc throws and skips straight to the message box.
                Reference rSource = revitDoc.Selection.PickObject(ObjectType.Face, "Select an element of the association");
                if (rSource != null)
                {
                    Element elemSource = revitDoc.Document.GetElement(rSource);
                    if (rSource != null)
                    {
                        string projectId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(revitDoc.Document);
                        LCRepo.IAssociationsRepository assocRepo = Engine.GetAssociationsRepository(projectId);
                        LCRepo.IReferencesRepository refsRepo = Engine.GetReferencesRepository(projectId);
                        if (null != assocRepo && null != refsRepo)
                        {
                            string localUid = Utils.GetIdFor_Reference_ToLocalElement(revitDoc.Document, rSource);
                            if (localUid != null && !string.IsNullOrEmpty(localUid))
                            {
                                // Each association whose local side is this element gives one
                                // candidate. Null entries, blank external ids and unknown
                                // reference ids are skipped.
                                IEnumerable<LCModel.Association> associations = assocRepo.FindByLocalId(localUid);
                                if (associations != null)
                                {
                                    foreach (LCModel.Association assoc in associations)
                                    {
                                        if (null != assoc)
                                        {
                                            string externalUid = assoc.ExternalId;
                                            LCModel.Reference localRef = refsRepo.FindById(assoc.ReferenceId);
                                            if (null != localRef && !string.IsNullOrWhiteSpace(externalUid))
                                            {
                                                // A blank ProjectId on the reference marks a
                                                // same-document counterpart. ExternalId is then
                                                // parsed as an ElementId string, and ids that cannot
                                                // be parsed or are invalid are dropped.
                                                if (string.IsNullOrWhiteSpace(localRef.ProjectId))
                                                {
                                                    // counterpart is in the same document
                                                    ElementId elemId = ElementId.InvalidElementId;
                                                    if (ElementId.TryParse(externalUid, out elemId) && elemId != ElementId.InvalidElementId)
                                                    {
                                                        Element externalElem = revitDoc.Document.GetElement(elemId);
                                                        if (externalElem != null)
                                                        {
                                                            highlightedObjects.Add(new Reference(externalElem));
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // try to retrieve reference to external object from loaded cloud model
                                                    Reference extElemRef = ExternalDataTypeManager.GetReferenceOfExternalObject(revitDoc.Document, externalUid, localRef.LineageId);
                                                    // A cloud-model match wins. The linked-file route is
                                                    // tried only when that returns null and ProjectId
                                                    // names an existing file on disk, so ProjectId is
                                                    // read here as a file path.
                                                    if (extElemRef != null)
                                                    {
                                                        highlightedObjects.Add(extElemRef);
                                                    }
                                                    else if (File.Exists(localRef.ProjectId))
                                                    {
                                                        ElementId externalElementId = ElementId.InvalidElementId;
                                                        if (ElementId.TryParse(externalUid, out externalElementId) && externalElementId != ElementId.InvalidElementId)
                                                        {
                                                            // Maps the element id inside the linked file to a
                                                            // reference that is valid from the host document, so
                                                            // that it can be selected here.
                                                            Reference counterpartRef = Utils.GetReferenceInHostDocForElementInRevitLinkedInstance(revitDoc.Document, localRef.ProjectId, externalElementId);
                                                            if (counterpartRef != null)
                                                            {
                                                                highlightedObjects.Add(counterpartRef);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // try to get the external element if any
                                bool filterLinkedElem = false;
                                if (elemSource is RevitLinkInstance)
                                {
                                    // The link-instance reference is kept so that pressing Esc on
                                    // the second pick, which throws, falls back to the whole link
                                    // instead of leaving through the outer catch.
                                    Reference linkRef = rSource;
                                    try
                                    {
                                        rSource = revitDoc.Selection.PickObject(ObjectType.LinkedElement, "Select the linked rvt element of the association. Press ESC to highlight counterpart(s) of the linked model only.");
                                        // True only when an element inside the link was actually
                                        // picked.
                                        filterLinkedElem = (rSource != null);
                                    }
                                    catch (Exception ex)
                                    {
                                        Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(ex.Message, "Alex Turner", "2021/07/26");
                                        rSource = linkRef;
                                    }
                                }
                                if (rSource != null)
                                {
                                    if (filterLinkedElem)
                                    {
                                        // clear neighbors highlight
                                        highlightedObjects.Clear();
                                    }

                                    int referenceId = -1;
                                    string externalRefProjectId = null;
                                    int versionId = 0;
                                    // Decodes the reference into a Lightbox reference id and the
                                    // external project id it belongs to.
                                    Utils.GetDataFor_Reference_ToExternalElement(revitDoc.Document, rSource, out referenceId, out externalRefProjectId, out versionId);
                                    // A -1 id or an empty project id means the pick does not
                                    // belong to a known external model, so no association lookup
                                    // happens.
                                    if (referenceId > -1 && !String.IsNullOrEmpty(externalRefProjectId))
                                    {
                                        // Here the picked element is the external side, so matches
                                        // are looked up by external id. Each match's LocalId is
                                        // parsed back into an element of this document.
                                        IEnumerable<LCModel.Association> associations = assocRepo.FindByExternalId(referenceId, externalRefProjectId);
                                        if (associations != null && associations.Any())
                                        {
                                            foreach (LCModel.Association assoc in associations)
                                            {
                                                string localUidP = assoc.LocalId;
                                                if (localUidP != null)
                                                {
                                                    ElementId elemId = null;
                                                    if (ElementId.TryParse(localUidP, out elemId) && elemId != ElementId.InvalidElementId)
                                                    {
                                                        Element localElem = revitDoc.Document.GetElement(elemId);
                                                        if (localElem != null)
                                                        {
                                                            highlightedObjects.Add(new Reference(localElem));
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(ex.Message, "Alex Turner", "2021/07/26");
            }

            // highlighted counterpart elements
            if (highlightedObjects.Count > 0)
            {
                // SetReferences replaces the current selection with the counterparts, which is how
                // they are highlighted.
                revitDoc.Selection.SetReferences(highlightedObjects);
            }
            else
            {
                // Shown whenever nothing was collected, including after a cancelled pick or a
                // caught exception.
                System.Windows.MessageBox.Show("Could not find any counterpart.", "Lightbox");
            }

            return Result.Succeeded;
        }
    }
}
