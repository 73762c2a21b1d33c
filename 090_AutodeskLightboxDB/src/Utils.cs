/*
 * Converts between Revit elements or references and the string ids and reference ids kept in the
 * Lightbox repositories. A local element's Lightbox id is its ElementId string, and a group's
 * Lightbox id is an integer that the elements-groups repository expands into member ElementId
 * strings. External elements are resolved in one of two ways. An element carrying an
 * ExternalDataType is resolved through that type's project and item ids. Otherwise, a
 * RevitLinkInstance is resolved through its linked document's PathName with an empty item id.
 * KeepRvtReferencesWithAssociations combines these helpers to keep only the references that have
 * at least one recorded association.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.CoordinationModelDB;

using LightboxCore;
using LightboxCore.Repository;
namespace Autodesk.LightboxDB
{
    class Utils
    {
        /// <summary>
        /// Scans every Material in the document and returns the first whose Name equals
        /// materialName exactly, case included; it returns null if none match. The class filter
        /// ensures that each collected element is a Material, which is what the null-forgiving cast
        /// relies on.
        /// </summary>
        internal static Material? GetMaterialByName(Document document, string materialName)
        {
            // Get all the Material
            FilteredElementCollector materialCollector = new FilteredElementCollector(document);
            materialCollector.WherePasses(new ElementClassFilter(typeof(Material)));
            IList<Element> materialList = materialCollector.ToElements();

            // Find the Material we want
            Material? material = null;
            foreach (var element in materialList)
            {
                Material? materialEnum = element as Material;
                if (materialName == materialEnum!.Name)
                {
                    material = materialEnum;
                    break;
                }
            }
            return material;
        }

        /// <summary>
        /// Resolves a reference that points outside the host model. If nothing resolves, the
        /// outputs keep their defaults: nRefId -1, strExternalId null and externalRefVer 0.
        /// refElement must not be null, because its ElementId is read without a check.
        /// </summary>
        internal static void GetDataFor_Reference_ToExternalElement(Document document, Reference? refElement,
            out int nRefId, out string? strExternalId, out int externalRefVer)
        {
            nRefId = -1;
            strExternalId = null;
            externalRefVer = 0;

            var strLBProjectId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(document);

            IReferencesRepository? referencesRepository = Engine.GetReferencesRepository(strLBProjectId);
            if (null != referencesRepository )
            {
                ExternalDataType? externalDataType = ExternalDataTypeUtils.GetExternalDataType(document, refElement!.ElementId);
                if (null != externalDataType)
                {
                    string strProjectId = ExternalDataTypeUtils.GetProjectId(externalDataType);
                    string? strItemId = ExternalDataTypeUtils.GetItemId(externalDataType);
                    strExternalId = ExternalDataTypeManager.GetOriginalExternalId(document, refElement);
                    // The external id and version are filled even when the lookup below is
                    // skipped, so a caller can receive a non-null strExternalId together with
                    // nRefId -1.
                    externalRefVer = ExternalDataTypeUtils.GetVersion(externalDataType);

                    // The repository is queried only when the project id, the item id and the
                    // external id are all non-empty.
                    if (!string.IsNullOrEmpty(strProjectId) && !string.IsNullOrEmpty(strItemId) && !string.IsNullOrEmpty(strExternalId))
                    {
                        nRefId = referencesRepository.FindReferenceId(strProjectId, strItemId);
                    }
                }
                else
                {
                    Element elem = document.GetElement(refElement.ElementId);
                    if(elem is RevitLinkInstance)
                    { 
                        RevitLinkInstance? rli = elem as RevitLinkInstance;
                        if( null != rli )
                        {
                            // For a Revit link, the external id is the linked element's ElementId
                            // string, and the reference is keyed by the linked document's path
                            // with an empty item id.
                            strExternalId = refElement.LinkedElementId.ToString();
                            // If the link is not loaded, GetLinkDocument returns null, and the ?.
                            // operator passes a null path to FindReferenceId.
                            nRefId = referencesRepository.FindReferenceId(rli.GetLinkDocument()?.PathName, "");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the element's ElementId string, or null for a null element, despite the
        /// non-nullable return type.
        /// </summary>
        internal static string GetIdFor_LocalElement(Element elem)
        {
            string? strLocalId = null;
            if( null != elem )
            {
                strLocalId = GetIdFor_LocalElement(elem.Id);
            }
            return strLocalId;
        }

        internal static string GetIdFor_LocalElement(ElementId elemId)
        {
            string? strLocalId = null;
            if( null != elemId )
            { 
                strLocalId = elemId.ToString();
            }
            return strLocalId;
        }

        /// <summary>
        /// Only a plain element reference gives a local id: its reference type must be none and it
        /// must not point into a link. A face or edge reference, or any linked reference, returns
        /// null.
        /// </summary>
        internal static string GetIdFor_Reference_ToLocalElement(Document document, Reference? refElement)
        {
            string? strLocalId = null;
            if (null != refElement)
            {
                if (ElementReferenceType.REFERENCE_TYPE_NONE == refElement.ElementReferenceType && ElementId.InvalidElementId == refElement.LinkedElementId)
                {
                    strLocalId = refElement.ElementId.ToString();
                }
            }
            return strLocalId;
        }

        /// <summary>
        /// Turns a single local Lightbox id back into a Reference. A text that does not parse, or
        /// an id with no element in doc, yields null. An exception is logged through
        /// PostInHouseDbgWarn instead of being thrown.
        /// </summary>
        internal static Reference? GetRvtReferenceForLocalLightboxId(Document doc, string localLbId)
        {
            Reference? rvtReference = null;
            if(null != doc && !string.IsNullOrWhiteSpace(localLbId) )
            {
                try
                { 
                    ElementId elemId;
                    if( ElementId.TryParse(localLbId, out elemId))
                    { 
                        Element elem = doc.GetElement(elemId);
                        if (null != elem)
                        {
                            rvtReference = new Reference(elem);
                        }
                    }
                }
                catch(Exception ex)
                {
                    Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(ex.Message);
                }
            }
            return rvtReference;
        }

        /// <summary>
        /// Here localLbId is an integer group id, not an element id. Example: group 12 with members
        /// "101", "abc" and "205", where 205 no longer exists, yields one Reference, for 101. Any
        /// exception is logged and the list gathered up to that point is returned.
        /// </summary>
        internal static List<Reference> GetRvtReferencesForLocalLightboxId(Document doc, string strLBProjectId, string localLbId)
        {
            List<Reference> rvtReferences = new List<Reference>();
            if (null != doc && !string.IsNullOrWhiteSpace(localLbId))
            {
                try
                {
                    IElementsGroupsRepository? elementsGroupsRepository = LightboxCore.Engine.GetElementsGroupsRepository(strLBProjectId);
                    if (null != elementsGroupsRepository)
                    {
                        int lbGroupId = -1;
                        if (int.TryParse(localLbId, out lbGroupId))
                        {
                            LightboxCore.Model.ElementsGroup? elemsGroup = elementsGroupsRepository.FindByGroupId(lbGroupId);
                            if (null != elemsGroup)
                            {
                                foreach (var idStr in elemsGroup.ElementIds)
                                {
                                    ElementId elemId = ElementId.InvalidElementId;
                                    if (ElementId.TryParse(idStr, out elemId))
                                    {
                                        Element elem = doc.GetElement(elemId);
                                        if (null != elem)
                                        {
                                            rvtReferences.Add(new Reference(elem));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(ex.Message);
                }
            }
            return rvtReferences;
        }

        /// <summary>
        /// Appends to localCounterparts without clearing it, so callers can gather several ids into
        /// one list. isLocalGroup selects between treating strLBId as a single element id and
        /// treating it as a group id.
        /// </summary>
        internal static void GetRvtReferences(Document doc, string strLBProjectId, bool isLocalGroup, string strLBId, ref IList<Reference> localCounterparts)
        {
            if (!isLocalGroup)
            {
                Reference? rvtReference = GetRvtReferenceForLocalLightboxId(doc, strLBId);
                if (null != rvtReference)
                {
                    localCounterparts.Add(rvtReference);
                }
            }
            else
            {
                var elemRefs = GetRvtReferencesForLocalLightboxId(doc, strLBProjectId, strLBId);
                foreach (Reference oneElemRef in elemRefs)
                {
                    localCounterparts.Add(oneElemRef);
                }
            }
        }

        internal static void GetRvtReferences(Document doc, string strLBProjectId, LightboxCore.Model.Association assoc, ref IList<Reference> localCounterparts)
        {
            GetRvtReferences(doc, strLBProjectId, assoc.IsLocalGroup, assoc.LocalId!, ref localCounterparts);
            // Both sides of the association are resolved into the same list, so the caller gets
            // local and external counterparts together. The external side is an element of this
            // document only under the local project reference; otherwise its id is in a linked model.
            if (assoc.ReferenceId == LightboxCore.ReferencesRepoHelper.GetLocalProjectReferenceId(strLBProjectId))
            {
                GetRvtReferences(doc, strLBProjectId, assoc.IsExternalGroup, assoc.ExternalId!, ref localCounterparts);
            }
        }

        /// <summary>
        /// Only the first loaded link whose document path equals linkPathName is used, and the loop
        /// stops there even if the element is not found in it. The result is the linked element's
        /// reference converted by CreateLinkReference into a reference valid in the host document.
        /// </summary>
        internal static Reference? GetReferenceInHostDocForElementInRevitLinkedInstance(Document document, string linkPathName, ElementId linkedElemId)
        {
            Reference? refLocalCounterPart = null;
            var rliCol = new FilteredElementCollector(document).OfClass(typeof(RevitLinkInstance));
            IList<string> linkNames = new List<string>();
            foreach (Element rli in rliCol.ToElements())
            {
                RevitLinkInstance curInstance = (RevitLinkInstance)rli;
                Document? docLink = curInstance.GetLinkDocument();
                if (null != docLink && linkPathName == docLink.PathName)
                {
                    Element? elem = docLink.GetElement(linkedElemId);
                    if (null == elem)
                    {
                        break;
                    }

                    var tempRef = new Reference(elem);
                    refLocalCounterPart = tempRef.CreateLinkReference(curInstance);
                    break;
                }
            }
            return refLocalCounterPart;
        }

        /// <summary>
        /// For each reference, it first tries the local route and otherwise the external route,
        /// then keeps the reference only if that reference id exists and an association exists for
        /// the id. The filtered list is always returned through the out parameter, and the return
        /// value is true only when it is non-empty.
        /// </summary>
        internal static bool KeepRvtReferencesWithAssociations(Document doc, IList<Reference> elemRefs, out IList<Reference> elemRefsWithAssoc)
        {
            elemRefsWithAssoc = new List<Reference>();

            if (null != doc && null != elemRefs && elemRefs.Any())
            {
                string strLBProjectId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(doc);
                if (!string.IsNullOrEmpty(strLBProjectId))
                {
                    IAssociationsRepository? associationsRepository = LightboxCore.Engine.GetAssociationsRepository(strLBProjectId);
                    if (null != associationsRepository)
                    {
                        foreach (Reference attr in elemRefs)
                        {
                            var nRefId = -1;
                            var strId = Utils.GetIdFor_Reference_ToLocalElement(doc, attr);
                            if (!string.IsNullOrEmpty(strId))
                            {
                                // A local element always belongs to the project's own local
                                // reference, and strId already holds its ElementId string.
                                nRefId = LightboxCore.ReferencesRepoHelper.GetLocalProjectReferenceId(strLBProjectId);
                            }
                            else
                            {
                                var externalRefVer = 0;
                                // On the external route, strId is overwritten with the external
                                // element id and nRefId may stay -1; FindReference then decides
                                // whether the reference is kept.
                                Utils.GetDataFor_Reference_ToExternalElement(doc, attr, out nRefId, out strId, out externalRefVer);
                            }

                            if (null != LightboxCore.ReferencesRepoHelper.FindReference(strLBProjectId, nRefId))
                            {
                                bool hasAssoc = LightboxCore.AssociationsRepoHelper.HasAnyAssociation(strLBProjectId, strId, nRefId);
                                if (hasAssoc)
                                {
                                    elemRefsWithAssoc.Add(attr);
                                }
                            }
                        }
                    }
                }
            }

            return elemRefsWithAssoc.Count > 0;
        }

        /// <summary>
        /// Works like GetRvtReferences but yields ElementIds, without checking that any element
        /// exists in a document. Because results go into a set, ids shared by several groups are
        /// added only once.
        /// </summary>
        internal static void GetCounterParts(string strLBProjectId, bool isLocalGroup, string strLBId, ref ISet<ElementId> counterparts)
        {
            // Empty project or Lightbox ids leave counterparts unchanged.
            if (string.IsNullOrEmpty(strLBProjectId) || string.IsNullOrEmpty(strLBId))
            { 
                return;
            }

            if (!isLocalGroup)
            {
                ElementId elemId = ElementId.InvalidElementId;
                if (ElementId.TryParse(strLBId, out elemId))
                {
                    counterparts.Add(new ElementId(elemId));
                }
            }
            else
            {
                IElementsGroupsRepository? elementsGroupsRepository = LightboxCore.Engine.GetElementsGroupsRepository(strLBProjectId);
                if (null != elementsGroupsRepository)
                {
                    int lbGroupId = -1;
                    // An id that is not an integer is not a valid group id, so nothing is added
                    // for it.
                    if (int.TryParse(strLBId, out lbGroupId))
                    {
                        LightboxCore.Model.ElementsGroup? elemsGroup = elementsGroupsRepository.FindByGroupId(lbGroupId);
                        if (null != elemsGroup)
                        {
                            foreach (var idStr in elemsGroup.ElementIds)
                            {
                                ElementId elemId = ElementId.InvalidElementId;
                                if (ElementId.TryParse(idStr, out elemId))
                                {
                                    counterparts.Add(new ElementId(elemId));
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
