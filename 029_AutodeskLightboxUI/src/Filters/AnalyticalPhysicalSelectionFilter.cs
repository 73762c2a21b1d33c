/*
 * Selection filter that lets a user pick analytical or physical elements, optionally limited to an
 * expected set and excluding one preselected element. AllowElement first applies these exclusions,
 * then checks the element kind through the Revit analytical-to-physical association manager. Only
 * after that, and only when association filtering is on, does it look up the element's
 * associations in the project's association repository. References are never allowed, so picks are
 * made at element level, and the constructor arguments fix all rules for the filter's lifetime.
 */
using Autodesk.LightboxDB;
using LightboxCore;
using LightboxCore.Repository;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.IFC;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.LightboxUI;

namespace Autodesk.LightboxUI.Filters
{
    class AnalyticalPhysicalSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            bool _AllowByFilters = false;
            // The preselected element is rejected outright.
            if (_preselectedElement != null && _preselectedElement == elem.Id)
            {
                return false;
            }
            // With an expected set, anything outside it is rejected; an empty set given to the
            // constructor leaves _expectedElements null and imposes no limit.
            if (_expectedElements != null && !_expectedElements.Contains(elem.Id))
            {
                return false;
            }

            // Elements without a category are rejected.
            if (null != elem && null != elem.Category)
            {
                bool isPhysicalElement = AnalyticalToPhysicalAssociationManager.IsPhysicalElement(elem.Document, elem.Id);
                bool isAnalyticalElm = AnalyticalToPhysicalAssociationManager.IsAnalyticalElement(elem.Document, elem.Id);

                BuiltInCategory _bic = (BuiltInCategory)elem.Category.BuiltInCategory;
                // Example: with _allowAnalytical false and _allowPhysical true, an analytical-only
                // element fails this test and is rejected.
                if((_allowAnalytical && isAnalyticalElm || _allowPhysical && isPhysicalElement))
                {
                    _AllowByFilters = true;
                    if (_filterAssociatedElems)
                    {
                        // Gets the project id for the element's document, then that project's
                        // local reference id and association repository, plus an id string for the
                        // element itself.
                        string _selectProjId = LightboxDB.RevitRepoStorageHelper.GetOrCreateLightboxProjectId(elem.Document);
                        int localProjReferenceId = ReferencesRepoHelper.GetLocalProjectReferenceId(_selectProjId);
                        IAssociationsRepository assoRepo = Engine.GetAssociationsRepository(_selectProjId);
                        string locaElemId = Autodesk.LightboxDB.Utils.GetIdFor_LocalElement(elem);

                        IEnumerable<LightboxCore.Model.Association> localAssos = null;
                        IEnumerable<LightboxCore.Model.Association> externalAssos = null;

                        // Without a repository, the element stays allowed even with association
                        // filtering on.
                        if(null != assoRepo)
                        {
                            RevitAssociationsHelper.FindLocalAndExternalAssociations(_selectProjId, localProjReferenceId, assoRepo, locaElemId, ref localAssos, ref externalAssos);

                            // Physical elements are judged by their local associations and
                            // analytical ones by their external associations.
                            IEnumerable<LightboxCore.Model.Association> _returnedAssociations = isPhysicalElement ? localAssos : externalAssos;
                            if (_returnedAssociations != null && _returnedAssociations.Any())
                            {
                                // An analytical element with any external association is rejected,
                                // while a physical one is rejected only if an association points
                                // at the local project reference.
                                if (isPhysicalElement)
                                {
                                    //i just need to check the physical element; if there is already an association between our current local project and an element from a current linked one we will not allow a new associatin
                                    LightboxCore.Model.Reference _localProjReference = LightboxCore.ReferencesRepoHelper.FindReference(_selectProjId, localProjReferenceId);
                                    // If the local project reference is not found, the physical
                                    // element stays allowed.
                                    if (null != _localProjReference)
                                    {
                                        foreach (LightboxCore.Model.Association assoIter in _returnedAssociations)
                                        {
                                            if (assoIter.ReferenceId == localProjReferenceId)
                                            {
                                                _AllowByFilters = false;
                                                break;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    _AllowByFilters = false;
                                }
                            }
                        }
                    }
                }
            }
            return _AllowByFilters;
        }

        /// <summary>
        /// Picking by reference is never allowed.
        /// </summary>
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }

        #region internals
        /// <summary>
        /// Defaults allow both kinds and filter out associated elements; the expected set is
        /// copied, so later changes to the caller's set do not affect the filter.
        /// </summary>
        public AnalyticalPhysicalSelectionFilter(bool allowAnalyticalElements = true, bool allowPhysicalElements = true, bool filterOutElementsWithAssociations = true, HashSet<ElementId> expectedElements = null, ElementId preselectedElement = null)
        {
            if(null != expectedElements && expectedElements.Any())
            {
                _expectedElements = new HashSet<ElementId>(expectedElements);
            }
            _preselectedElement = preselectedElement;
            _filterAssociatedElems = filterOutElementsWithAssociations;
            _allowAnalytical = allowAnalyticalElements;
            _allowPhysical = allowPhysicalElements;
        }
        #endregion

        #region attributes
        HashSet<ElementId> _expectedElements;
        ElementId _preselectedElement;
        /// <summary>
        /// These initial values are always overwritten by the constructor.
        /// </summary>
        bool _filterAssociatedElems = true;
        bool _allowAnalytical = true;
        bool _allowPhysical = true;
        #endregion
    }
}
