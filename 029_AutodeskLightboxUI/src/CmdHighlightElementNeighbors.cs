/*
 * Selects the picked element together with its neighbours, meaning the other members of the
 * element groups that contain it and that take part in an association as a group. For each group
 * holding the picked element under the local project reference, associations on the group's id are
 * kept only if the group side is flagged as a group. When any such association exists, every other
 * member id of that group is parsed and added. The ids are then set as the selection, or a message
 * box reports that nothing was found.
 */
using System;
using System.Collections.Generic;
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
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
        [Journaling(JournalingMode.UsingCommandData)]
    public class CmdHighlightElementNeighbors : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIDocument revitDoc = commandData.Application.ActiveUIDocument;

            IList<ElementId> highlightedElementIds = new List<ElementId>();
            try
            {
                Reference rSource = revitDoc.Selection.PickObject(ObjectType.Element, "Select an element of the association to show its neigbors.");
                if (rSource != null)
                {
                    Element elemSource = revitDoc.Document.GetElement(rSource);
                    if (rSource != null)
                    {
                        string projectId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(revitDoc.Document);
                        LCRepo.IAssociationsRepository assocRepo = Engine.GetAssociationsRepository(projectId);
                        LCRepo.IElementsGroupsRepository egroupRepo = Engine.GetElementsGroupsRepository(projectId);
                        LCRepo.IReferencesRepository refsRepo = Engine.GetReferencesRepository(projectId);

                        if (null != assocRepo
                            && null != egroupRepo && null != refsRepo)
                        {
                            // Because the picked element is added before any lookup, the "could
                            // not find" message below appears only when the pick failed, a
                            // repository was missing or an exception came first.
                            highlightedElementIds.Add(rSource.ElementId); // highlight selected element - the target of the association
                            string localUid = Utils.GetIdFor_Reference_ToLocalElement(revitDoc.Document, rSource);
                            if (localUid != null && !string.IsNullOrEmpty(localUid))
                            {
                                int localRefId = ReferencesRepoHelper.GetLocalProjectReferenceId(projectId);
                                LCModel.Reference localRef = ReferencesRepoHelper.FindReference(projectId, localRefId);
                                if (null != localRef)
                                {
                                    // Only groups recorded against the local project reference are
                                    // considered, so elements grouped under other references are
                                    // ignored.
                                    IEnumerable<LCModel.ElementsGroup> groups = egroupRepo.FindByElemIdAndRefId(localUid, localRefId);
                                    if (groups != null)
                                    {
                                        foreach (LCModel.ElementsGroup g in groups)
                                        {
                                            // The group id, as a string, is matched against both
                                            // the local and the external side of stored
                                            // associations.
                                            IEnumerable<LCModel.Association> asociationsSource = assocRepo.FindByLocalId(g.Id.ToString());
                                            IEnumerable<LCModel.Association> asociationsTarget = assocRepo.FindByExternalId(localRefId, g.Id.ToString());
                                            List<LCModel.Association> associations = new List<LCModel.Association>();
                                            // An id match alone is not enough. Local-side hits
                                            // must have IsLocalGroup set and external-side hits
                                            // IsExternalGroup, so only associations recorded on
                                            // this group as a group count.
                                            if (asociationsSource != null && asociationsSource.Any())
                                            {
                                                foreach(LCModel.Association a in asociationsSource)
                                                {
                                                    if (a.IsLocalGroup)
                                                    {
                                                        associations.Add(a);
                                                    }
                                                }
                                            }
                                            if (asociationsTarget != null && asociationsTarget.Any())
                                            {
                                                foreach (LCModel.Association a in asociationsTarget)
                                                {
                                                    if (a.IsExternalGroup)
                                                    {
                                                        associations.Add(a);
                                                    }
                                                }
                                            }
                                            if (associations != null && associations.Any())
                                            {
                                                // A group with no qualifying association adds none
                                                // of its members. An element in several qualifying
                                                // groups is added once per group.
                                                foreach (string elemUid in g.ElementIds)
                                                {
                                                    // The picked element is skipped here because it was
                                                    // already added above.
                                                    if (elemUid != localUid)
                                                    {
                                                        ElementId elemId = ElementId.Parse(elemUid);
                                                        if (elemId > ElementId.InvalidElementId)
                                                        {
                                                            highlightedElementIds.Add(elemId);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Shown only when the local project has no Lightbox reference;
                                    // the picked element still ends up selected.
                                    MessageBox.Show("No Lightbox project reference for current Revit model. This might meen that no association has been created in the model!");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(ex.Message, "Casey Brooks", "2021/10/08");
            }

            // highlighted counterpart elements
            if (highlightedElementIds.Count > 0)
            {
                // SetElementIds replaces the current selection, so the picked element and its
                // neighbours become the selection.
                revitDoc.Selection.SetElementIds(highlightedElementIds);
            }
            else
            {
                System.Windows.MessageBox.Show("Could not find any counterpart.", "Lightbox");
            }

            return Result.Succeeded;
        }
    }
}
