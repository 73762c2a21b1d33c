using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

/// <summary>
/// Namespace for Revit link drawing information.
/// </summary>
namespace Autodesk.CoordinationModelDB
{
    /// <summary>
    /// A class contains drawing information for all views which are owned by a Revit link instance.
    /// </summary>
    class ExternalDataInstanceViewDrawingInfo
    {
        /// <summary>
        /// Revit link instance id.
        /// </summary>
        private ElementId _rvtInstanceId = null;

        /// <summary>
        /// Revit link object default temporary color.
        /// </summary>
        public Color DefaultTemporaryColor
        {
            get;
            set;
        } = null;

        /// <summary>
        /// Revit link object default temporary transparency.
        /// </summary>
        public double DefaultTemporaryTransparency
        {
            get;
            set;
        } = -1.0;

        /// <summary>
        /// Revit link object temporary transparency.
        /// </summary>
        public double TemporaryTransparency
        {
            get;
            set;
        } = -1.0;

        /// <summary>
        /// Object colors per view. The key is the view Id and the value the colors of the objects in question.
        /// </summary>
        private Dictionary<ElementId, Dictionary<ulong, Color>> _viewsObjectColors
                                                        = new Dictionary<ElementId, Dictionary<ulong, Color>>();

        /// <summary>
        /// Container for preselected items with respect to view Id.
        /// </summary>
        private Dictionary<ElementId, HashSet<ulong>> _viewPreselectedObjects = new Dictionary<ElementId, HashSet<ulong>>();

        /// <summary>
        /// Container for selected items.
        /// </summary>
        private HashSet<ulong> _selectedObjects = new HashSet<ulong>();

        /// <summary>
        /// Colors of Revit model objects across model versions.
        /// </summary>
        private Dictionary<ElementId, Dictionary<string, Dictionary<ulong, Color>>> _modelVersion2ColoredObjects
                            = new Dictionary<ElementId, Dictionary<string, Dictionary<ulong, Color>>>();

        /// <summary>
        /// Container for draw data per view with respect to view Id.
        /// </summary>
        private Dictionary<ElementId, DrawInfo> ViewsDrawInfo = new Dictionary<ElementId, DrawInfo>();

        /// <summary>
        /// Class for storing drawing information for a Revit link instance for all views.
        /// </summary>
        /// <param name="instanceId">Revit link instance id.</param>
        public ExternalDataInstanceViewDrawingInfo(ElementId instanceId)
        {
            _rvtInstanceId = instanceId;
        }

        /// <summary>
        /// Removes colors of objects for the provided views. If the view Id is invalid
        /// then the provided objects are deleted in all views. 
        /// </summary>
        /// <param name="viewId">View identifier with color object to remove.</param>
        /// <param name="objectIds">Object ids to remove the color from them, leave empty to remove all.</param>
        /// <returns>True if any object color is removed.</returns>
        public bool RemoveObjectColors(ElementId viewId = null, List<ulong> objectIds = null)
        {
            bool bRet = false;
            if (_viewsObjectColors == null || _viewsObjectColors.Count < 1)
            {
                return bRet;
            }

            if (viewId == null && objectIds == null)
            {
                // Clearing everything reports true even though individual entries were not
                // checked; the early return above already ensures at least one view entry existed.
                bRet |= true;
                _viewsObjectColors.Clear();
            }
            else if (viewId == null)
            {
                // A null view with a list removes those ids from every view entry, including the
                // all-views entry under InvalidElementId.
                foreach(var z in _viewsObjectColors)
                {
                    foreach (var zq in objectIds)
                    {
                        bRet |= z.Value.Remove(zq);
                    }
                }
            }
            else if (objectIds != null)
            {
                Dictionary<ulong, Color> vCol = null;
                if (_viewsObjectColors.TryGetValue(viewId, out vCol))
                {
                    foreach (var zq in objectIds)
                    {
                        bRet |= vCol.Remove(zq);
                    }
                }
            }
            else
            {
                Dictionary<ulong, Color> vCol = null;
                if (_viewsObjectColors.TryGetValue(viewId, out vCol))
                {
                    // True only when the view had colours; an already empty entry is cleared and
                    // reports false.
                    bRet |= (vCol.Count > 0);
                    _viewsObjectColors[viewId].Clear();
                }
            }
            return bRet;
        }

        /// <summary>
        /// Adds colors of Revit link element objects in provided view or in all views, if view Id is Invalid.
        /// </summary>
        /// <param name="viewId">View id.</param>
        /// <param name="objectColors">Color of objects, key - primitive object id, value - color.</param>
        /// <returns>True if any other Revit link drawing object color information is added, otherwise false.</returns>
        public bool AddObjectColors(ElementId viewId, Dictionary<ulong, Color> objectColors)
        {
            const bool modif = true;
            bool bRet = false;
            if (objectColors == null || objectColors.Count < 1)
            {
                return bRet;
            }

            if (_viewsObjectColors == null)
            {
                _viewsObjectColors = new Dictionary<ElementId, Dictionary<ulong, Color>>();
            }

            if (null != viewId)
            {
                Dictionary<ulong, Color> objColors = null;
                if (!_viewsObjectColors.TryGetValue(viewId, out objColors))
                {
                    _viewsObjectColors[viewId] = new Dictionary<ulong, Color>(objectColors);
                    bRet |= modif;
                }
                else
                {
                    foreach (KeyValuePair<ulong, Color> z in objectColors)
                    {
                        Color col = null;
                        objColors.TryGetValue(z.Key, out col);
                        if (col == null || col != z.Value)
                        {
                            objColors[z.Key] = z.Value;
                            bRet |= true;
                        }
                    }
                }
            }
            else
            {
                ElementId viewIdInvalid = ElementId.InvalidElementId;
                if (_viewsObjectColors.Count == 0)
                {
                    // A null view id with no views yet stores the colours under InvalidElementId,
                    // the key GetObjectsColoringForDraw reads as "all views".
                    _viewsObjectColors[viewIdInvalid] = new Dictionary<ulong, Color>(objectColors);
                    bRet |= modif;
                }
                else
                {
                    // With views already present, a null view id merges the colours into every
                    // existing view entry, including the InvalidElementId one, rather than only
                    // the all-views entry.
                    foreach (var q in _viewsObjectColors)
                    {
                        Dictionary<ulong, Color> objColors = q.Value;
                        if (objColors == null || objColors.Count < 1)
                        {
                            // Assigning to an existing key while enumerating does not add a key,
                            // so the loop is not broken by this write.
                            _viewsObjectColors[q.Key] = new Dictionary<ulong, Color>(objectColors);
                            bRet |= modif;
                        }
                        else
                        {
                            foreach (var z in objectColors)
                            {
                                Color col = null;
                                objColors.TryGetValue(z.Key, out col);
                                if (col == null || col != z.Value)
                                {
                                    objColors[z.Key] = z.Value;
                                    bRet |= modif;
                                }
                            }
                        }
                    }
                }
            }
            return bRet;
        }

        /// <summary>
        /// Adds colors of Revit model objects for a custom version.
        /// </summary>
        /// <param name="objectColors">Color of objects, key - primitive object id, value - color.</param>
        /// <param name="prevVersionLabel">Label which was assigned as custom version.</param>
        /// <returns>True if any other Revit link drawing object color information is added, otherwise false.</returns>
        public bool AddObjectColorsForVersion(Dictionary<ulong, Color> objectColors, string prevVersionLabel)
        {
            bool bRet = false;
            if (objectColors == null || objectColors.Count < 1)
            {
                return bRet;
            }

            if (string.IsNullOrEmpty(prevVersionLabel))
            {
                return bRet;
            }

            if (_modelVersion2ColoredObjects == null)
            {
                _modelVersion2ColoredObjects = new Dictionary<ElementId, Dictionary<string, Dictionary<ulong, Color>>>();
            }

            {
                // Version colours are kept only under InvalidElementId, so they apply to all
                // views; GetObjectsPerVersionColoredInAllViews reads the same key.
                ElementId viewIdInvalid = ElementId.InvalidElementId;
                Dictionary<string, Dictionary<ulong, Color>> prev2Objs = null;
                if (!_modelVersion2ColoredObjects.TryGetValue(viewIdInvalid, out prev2Objs))
                {
                    _modelVersion2ColoredObjects[viewIdInvalid] = new Dictionary<string, Dictionary<ulong, Color>>();
                    // The caller's dictionary is copied so later changes to it do not change
                    // stored colours.
                    _modelVersion2ColoredObjects[viewIdInvalid][prevVersionLabel] = new Dictionary<ulong, Color>(objectColors);
                    bRet = true;
                }
                else
                {
                    Dictionary<ulong, Color> objColors = null;
                    if (!prev2Objs.TryGetValue(prevVersionLabel, out objColors))
                    {
                        _modelVersion2ColoredObjects[viewIdInvalid][prevVersionLabel] = new Dictionary<ulong, Color>(objectColors);
                        bRet = true;
                    }
                    else
                    {
                        foreach (KeyValuePair<ulong, Color> z in objectColors)
                        {
                            Color col = null;
                            objColors.TryGetValue(z.Key, out col);
                            if (col == null || col != z.Value)
                            {
                                objColors[z.Key] = z.Value;
                                bRet = true;
                            }
                        }
                    }
                }
            }
            return bRet;
        }

        /// <summary>
        /// Removes all object's colors for versions.
        /// </summary>
        /// <returns>True if any object's color is removed.</returns>
        public bool RemoveAllObjectColorsForAllVersions()
        {
            bool bRet = false;
            if (_modelVersion2ColoredObjects == null || _modelVersion2ColoredObjects.Count == 0)
            {
                return bRet;
            }

            {
                // Only finds out whether any colour existed, to decide the return value; the whole
                // map is cleared afterwards either way.
                foreach (var x in _modelVersion2ColoredObjects)
                {
                    if (x.Value != null)
                    {
                        foreach (var z in x.Value)
                        {
                            if (z.Value != null && z.Value.Count > 0)
                            {
                                bRet = true;
                                break;
                            }
                        }
                        if (bRet)
                        {
                            break;
                        }
                    }
                }
            }
            _modelVersion2ColoredObjects.Clear();
            return bRet;
        }

        /// <summary>
        /// Retrieves colors per object across versions.
        /// </summary>
        /// <returns>Container of colors per versions for model objects.</returns>
        public Dictionary<string, Dictionary<ulong, Color>> GetObjectsPerVersionColoredInAllViews()
        {
            Dictionary<string, Dictionary<ulong, Color>> prev2Objs = null;
            // Returns null, not an empty map, when no version colours were added.
            _modelVersion2ColoredObjects.TryGetValue(ElementId.InvalidElementId, out prev2Objs);
            return prev2Objs;
        }

        /// <summary>
        /// Adds selected objects.
        /// </summary>
        /// <param name="objectIds">Objects Ids.</param>
        /// <returns>True if any object in the provide set is newly added, otherwise false.</returns>
        public bool AddSelectedObjects(HashSet<ulong> objectIds)
        {
            bool bRet = false;
            if (objectIds == null || objectIds.Count < 1)
            {
                return bRet;
            }

            if (_selectedObjects == null)
            {
                _selectedObjects = new HashSet<ulong>();
            }

            foreach (ulong z in objectIds)
            {
                // try to add
                bool bAddRes = _selectedObjects.Add(z);
                bRet |= bAddRes;
                // An object that becomes selected is dropped from preselection so the selection
                // colour shows instead of the preselection colour.
                if (bAddRes)
                {
                    // find views containing this object in the preselection set
                    foreach (ElementId zz in _viewPreselectedObjects.Keys.ToArray())
                    {
                        if (RemovePreselectedObject(zz, z))
                        {
                            // Stops at the first view that held the object, so if it was
                            // preselected in several views, only one of them is cleared.
                            break;
                        }
                    }
                }
            }
            return bRet;
        }

        /// <summary>
        /// Removes selected objects.
        /// </summary>
        /// <param name="objectIds">Object ids.</param>
        /// <returns>True if any object is removed, otherwise false.</returns>
        public bool RemoveSelectedObjects(HashSet<ulong> objectIds)
        {
            bool bRet = false;
            if (objectIds == null || objectIds.Count < 1)
            {
                // A null or empty set clears the whole selection; true only if something was
                // selected before.
                bRet = _selectedObjects != null && _selectedObjects.Count > 0;
                if (bRet)
                {
                    _selectedObjects.Clear();
                }
            }
            else if (_selectedObjects != null && _selectedObjects.Count > 0)
            {
                foreach (ulong id in objectIds)
                {
                    bRet |= _selectedObjects.Remove(id);
                }
            }
            return bRet;
        }

        /// <summary>
        /// Retrieves selected objects ids.
        /// </summary>
        /// <returns>Set of selected object's Ids.</returns>
        public HashSet<ulong> GetSelectedObjects()
        {
            // Returns the live set, so callers changing it change the stored selection.
            return _selectedObjects;
        }

        /// <summary>
        /// Adds preselected object id.
        /// </summary>
        /// <param name="viewId">View id.</param>
        /// <param name="objectId">Object id.</param>
        /// <returns>True if data is added, otherwise false.</returns>
        public bool AddPreselectedObject(ElementId viewId, ulong objectId)
        {
            if (null == viewId)
            {
                return false;
            }
            if (_viewPreselectedObjects == null)
            {
                _viewPreselectedObjects = new Dictionary<ElementId, HashSet<ulong>>();
            }

            HashSet<ulong> objIds;
            // A null set stored for a view is replaced instead of being added to.
            if (!_viewPreselectedObjects.TryGetValue(viewId, out objIds) || objIds == null)
            {
                _viewPreselectedObjects[viewId] = new HashSet<ulong>() { objectId };
                return true;
            }
            return objIds.Add(objectId);
        }

        /// <summary>
        /// Removes preselected object id.
        /// </summary>
        /// <param name="viewId">View id.</param>
        /// <param name="objectId">Object id.</param>
        /// <returns>True if objecy was removed successfully, false otherwise.</returns>
        public bool RemovePreselectedObject(ElementId viewId, ulong objectId)
        {
            if (null == viewId)
            {
                return false;
            }

            HashSet<ulong> objIds;
            if (!_viewPreselectedObjects.TryGetValue(viewId, out objIds))
            {
                return false;
            }

            if (objIds == null)
            {
                _viewPreselectedObjects.Remove(viewId);
                return false;
            }

            bool bRes = objIds.Remove(objectId);
            // Empty per-view sets are removed so a view key exists only while it has preselected
            // objects.
            if (objIds.Count == 0)
            {
                _viewPreselectedObjects.Remove(viewId);
            }
            return bRes;
        }

        /// <summary>
        /// Retrieves preselected objects in a view.
        /// </summary>
        /// <param name="viewId">View Id.</param>
        /// <returns>Object ids which are preselected in provided view.</returns>
        public HashSet<ulong> GetPreselectedObjects(ElementId viewId)
        {
            HashSet<ulong> objs = null;
            if (_viewPreselectedObjects.TryGetValue(viewId, out objs) && objs != null)
            {
                // Returns the stored set itself; changes by the caller affect stored preselection.
                return objs;
            }
            // An unknown view gives a new empty set that is not stored.
            return new HashSet<ulong>();
        }

        /// <summary>
        /// Gets the overall coloring of the Revit Link objects for the provided view.
        /// </summary>
        /// <param name="viewId">View for the coloring.</param>
        /// <param name="hidObjsToReveal">Hidden objects which are to be revealed.</param>
        /// <param name="instanceVisible">Is Revit Link instance is visible.</param>
        /// <returns>Objects coloring in the view, key - primitive object id, value - necessary color.</returns>
        public Dictionary<ulong, Color> GetObjectsColoringForDraw(ElementId viewId, HashSet<ulong> hidObjsToReveal, bool instanceVisible)
        {
            Dictionary<ulong, Color> objColorsRet = new Dictionary<ulong, Color>();

            {
                // prepare colors for the preselected model objects
                HashSet<ulong> preselIds;
                // Priority for the result: preselection first, then selection, then revealed
                // hidden objects, then per-view colours, then all-views colours; each later step
                // skips ids already present.
                if (_viewPreselectedObjects != null && null != viewId && _viewPreselectedObjects.TryGetValue(viewId, out preselIds))
                {
                    if (preselIds != null)
                    {
                        Color colPreselected = ColorOptions.GetColorOptions().PreselectionColor;
                        foreach (var z in preselIds)
                        {
                            objColorsRet[z] = colPreselected;
                        }
                    }
                }
            }

            // get color for selected model objects
            if (_selectedObjects != null && _selectedObjects.Count > 0)
            {
                Color colSelected = ColorOptions.GetColorOptions().SelectionColor;
                foreach (var z in _selectedObjects)
                {
                    if (!objColorsRet.ContainsKey(z))
                    {
                        objColorsRet.Add(z, colSelected);
                    }
                }
            }

            // get the temporary color for the hidden model objects which are to be revealed temporarily
            // reveal hidden elements or temporary color for hidden objects
            if (hidObjsToReveal.Any())
            {
                Color colTempRevealed = Utilities.GetRevealHiddenElementsColor_AdjustedForBackground();
                
                foreach (var z in hidObjsToReveal)
                {
                    if (!objColorsRet.ContainsKey(z))
                    {
                        objColorsRet.Add(z, colTempRevealed);
                    }
                }
            }

            // explode coloring indicators, if valid
            if (_viewsObjectColors != null && _viewsObjectColors.Count > 0 && instanceVisible)
            {
                // add coloring for the model elements in the provided view
                if (viewId != null && viewId != ElementId.InvalidElementId)
                {
                    Dictionary<ulong, Color> objColors = null;
                    if (_viewsObjectColors.TryGetValue(viewId, out objColors))
                    {
                        foreach (KeyValuePair<ulong, Color> z in objColors)
                        {
                            if (!objColorsRet.ContainsKey(z.Key))
                            {
                                objColorsRet.Add(z.Key, z.Value);
                            }
                        }
                    }

                    // add coloring for model elements in all view
                    Dictionary<ulong, Color> allViewsColors = null;
                    if (_viewsObjectColors.TryGetValue(ElementId.InvalidElementId, out allViewsColors))
                    {
                        foreach (KeyValuePair<ulong, Color> z in allViewsColors)
                        {
                            if (!objColorsRet.ContainsKey(z.Key))
                            {
                                // A view's own colour for an id wins over the all-views colour;
                                // since that colour is already in the result, the extra check only
                                // matters if it was skipped there.
                                if (objColors == null || (objColors != null && !objColors.ContainsKey(z.Key)))
                                {
                                    objColorsRet.Add(z.Key, z.Value);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // add coloring for model elements in all views
                    Dictionary<ulong, Color> objColors = null;
                    if (_viewsObjectColors.TryGetValue(ElementId.InvalidElementId, out objColors))
                    {
                        foreach (KeyValuePair<ulong, Color> z in objColors)
                        {
                            if (!objColorsRet.ContainsKey(z.Key))
                            {
                                objColorsRet.Add(z.Key, z.Value);
                            }
                        }
                    }
                }
            }

            return objColorsRet;
        }

        /// <summary>
        /// Stores Revit Link display information per view.
        /// </summary>
        /// <param name="viewId">View Revit identifier for which the draw data is to be stored.</param>
        /// <param name="drawInfo">Draw data.</param>
        public void AddDrawInfo(ElementId viewId, DrawInfo drawInfo)
        {
            if (ViewsDrawInfo == null)
            {
                ViewsDrawInfo = new Dictionary<ElementId, DrawInfo>();
            }

            // Draw data is never stored for InvalidElementId or for null draw data; a later call
            // for the same view replaces the earlier entry.
            if (viewId != ElementId.InvalidElementId && drawInfo != null)
            {
                ViewsDrawInfo[viewId] = drawInfo;
            }
        }

        /// <summary>
        /// Retrieves view draw data which are stored with a AddDrawInfo call.
        /// </summary>
        /// <param name="viewId">View Revit identifier.</param>
        /// <returns>Draw data for the view.</returns>
        public DrawInfo GetDrawInfo(ElementId viewId)
        {
            DrawInfo ret = null;
            if (viewId != ElementId.InvalidElementId && ViewsDrawInfo != null)
            {
                ViewsDrawInfo.TryGetValue(viewId, out ret);
            }
            return ret;
        }
    }

    /// <summary>
    /// Class containing project versions information.
    /// </summary>
    
    public struct ProjectVersionsInfo
    {
        /// <summary>
        /// Id of the project in question.
        /// </summary>
        public string ProjectId;

        /// <summary>
        /// Project region URL or other url parameters. The value is retrieved from the Revit link or from properties file.
        /// </summary>
        public string ProjectRegion;

        /// <summary>
        /// Lineage Id of the Revit file in question.
        /// </summary>
        public string LineageId;

        /// <summary>
        /// Current version number in the particular Revit link instance.
        /// </summary>
        public int CurrVer;

        /// <summary>
        /// Check if the class is filled with valid data. No need for ProjectRegion to be filled.
        /// </summary>
        /// <returns>True if the class is filled with valid data.</returns>
        public bool IsValid()
        {
            // ProjectRegion is not checked; CurrVer starts at 1, so 0 from a missing or unparsable
            // version is invalid.
            return !string.IsNullOrWhiteSpace(ProjectId)
                && !string.IsNullOrWhiteSpace(LineageId)
                && CurrVer >= 1;
        }
    }

    /// <summary>
    /// Class containing static methods about the external data type.
    /// </summary>
    public static class ExternalDataTypeUtils
    {
        /// <summary>
        /// Retrieves project related information from the Revit link data type.
        /// </summary>
        /// <param name="currData">The Revit link instance.</param>
        /// <returns>Project relevant information about the project in a readable structure.</returns>
        public static ProjectVersionsInfo GetProjectVersionsInformation(ExternalDataType currData)
        {


            ProjectVersionsInfo projInfo = new ProjectVersionsInfo();
            projInfo.ProjectId    = string.Empty;
            projInfo.LineageId    = string.Empty;
            projInfo.CurrVer      = 0;

            if (currData == null)
            {
                return projInfo;
            }

            IDictionary<string, string> identifyInfo = currData.GetPropertiesInformation();

            string propVal = null;
            // A missing property sets the field to null, not to the empty string set above.
            identifyInfo.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.ProjectId.ToString(), out propVal);
            projInfo.ProjectId = propVal;

            identifyInfo.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.ProjectRegion.ToString(), out propVal);
            projInfo.ProjectRegion = propVal;

            identifyInfo.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.ItemId.ToString(), out propVal);
            projInfo.LineageId = propVal;

            identifyInfo.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.Version.ToString(), out propVal);
            int verId = 0;
            // A missing or non-numeric version leaves CurrVer at 0, for example "abc" gives 0 and
            // "12" gives 12.
            int.TryParse(propVal, out verId);
            projInfo.CurrVer = verId;

            return projInfo;
        }

        /// <summary>
        /// Gets the external data type with provided id in a document.
        /// </summary>
        /// <param name="doc">Revit link document.</param>
        /// <param name="id">The external data type id.</param>
        /// <returns> Tthe external data type.</returns>
        public static ExternalDataType GetExternalDataType(Document doc, ElementId id)
        {
            ExternalDataType retType = null;
            if (doc != null && ElementId.InvalidElementId != id)
            {
                // Only link types registered by BIM360ExternalDataTypeServer are searched.
                IDictionary<ElementId, ExternalDataType> typeList = ExternalDataTypeManager.GetExternalDataTypeInstances(doc, BIM360ExternalDataTypeServer.Id);

                typeList.TryGetValue(id, out retType);
            }
            return retType;
        }

        /// <summary>
        /// Gets item id of the external data type.
        /// </summary>
        /// <param name="currData">The Revit link instance.</param>
        /// <returns>Item id string.</returns>
        public static string GetItemId(ExternalDataType currData)
        {
            string itemId = string.Empty;
            if (currData == null)
            {
                return itemId;
            }

            IDictionary<string, string> linkProps = currData.GetPropertiesInformation();
            // A missing property makes the result null, not empty.
            linkProps.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.ItemId.ToString(), out itemId);
            return itemId;
        }

        /// <summary>
        /// Gets the project Id of the docuemnt external data type.
        /// </summary>
        public static string GetProjectId(ExternalDataType currData)
        {
            string projId = string.Empty;
            if (currData == null)
            {
                return projId;
            }

            IDictionary<string, string> linkProps = currData.GetPropertiesInformation();
            linkProps.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.ProjectId.ToString(), out projId);
            return projId;
        }

        /// <summary>
        /// Gets the display name of the link.
        /// </summary>
        public static string GetDisplayName(Document doc, string projectUid, string itemId)
        {
            ElementId instanceId = ElementId.InvalidElementId;
            // The instance id found is not used here; an empty string is returned when no link
            // matches.
            ExternalDataType dataType = GetExternalDataTypeInstance(doc, projectUid, itemId, out instanceId);
            
            if (dataType == null)
            {
                return string.Empty;
            }
            
            return dataType.DisplayName;
        }

        /// <summary>
        /// Gets the version of the external data type.
        /// </summary>
        /// <param name="currData">The Revit link instance.</param>
        /// <returns>the version of the external data type or 0</returns>
        public static int GetVersion(ExternalDataType currData)
        {
            int ver = 0;
            if (currData == null)
            {
                return ver;
            }

            IDictionary<string, string> linkProps = currData.GetPropertiesInformation();
            string val;
            if (linkProps.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.Version.ToString(), out val))
            {
                // A version that does not parse leaves 0.
                int.TryParse(val, out ver);
            }
            return ver;
        }

        /// <summary>
        /// Gets the external data type instance from document with the provided project Id and item (lineage) Id.
        /// </summary>
        /// <param name="doc">Revit link document.</param>
        /// <param name="projectUid">Project Id.</param>
        /// <param name="itemId">Item (file) lineage Id.</param>
        /// <param name="instanceId">External data type id.</param>
        /// <returns></returns>
        public static ExternalDataType GetExternalDataTypeInstance(Document doc, string projectUid, string itemId, out ElementId instanceId)
        {
            ExternalDataType dataType = null;
            instanceId = ElementId.InvalidElementId;
            
            // The document is used as given; unlike GetExternalDataType there is no null check.
            IDictionary<ElementId, ExternalDataType> linkInstance = ExternalDataTypeManager.GetExternalDataTypeInstances(doc, BIM360ExternalDataTypeServer.Id);
            foreach (KeyValuePair<ElementId, ExternalDataType> instance in linkInstance)
            {
                IDictionary<string, string> linkInfo = instance.Value.GetPropertiesInformation();
                
                // when the document is in the old `b.projectId format, don't exit early
                if (!string.IsNullOrEmpty(projectUid))
                {
                    string tempProjectUid;
                    linkInfo.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.ProjectId.ToString(), out tempProjectUid);
                    
                    if (tempProjectUid != projectUid)
                    {
                        // A stored project id with the "b." prefix also matches the same id given
                        // without it, for example "b.123" matches "123". A link without a project
                        // id property gives null here and is skipped.
                        tempProjectUid = tempProjectUid?.Replace("b.", string.Empty);
                        if (tempProjectUid != projectUid) continue;
                    }
                }
                string linkItemId;
                // Looked up by the literal "ItemId" rather than through LinkProperties as
                // elsewhere in this class.
                linkInfo.TryGetValue("ItemId", out linkItemId);
                
                if (linkItemId == itemId)
                {
                    dataType = instance.Value;
                    instanceId = instance.Key;
                    // The first matching link in dictionary order is returned; other links with
                    // the same ids are ignored.
                    break;
                }
            }
            return dataType;
        }
    }
}
