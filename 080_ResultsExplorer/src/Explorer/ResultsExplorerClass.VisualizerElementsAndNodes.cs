/*
 * Gathers the Revit element ids that the results visualizer will draw, and prepares the per-result
 * settings and node index maps it needs. Each id collector reads the visible analytical elements
 * of the active view and narrows them by category, by a selection filter, by which physical
 * results an element carries, and by the stored Visualizer_SelectedElementAnalyticalId selection.
 * Element and node data come from the shared Project_Header. A collector that fails shows a
 * warning through Visualizer_ShowNoModelMessage or HandleMessage, or returns false with no
 * message. A dictionary produced this way can then be paired with the result settings from
 * Visualizer_GetResultsData and the node indices from Visualizer_GetElementNodes.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Windows;
using ResultsExplorer.Avf;
using ResultsExplorer.Dialog;
using ResultsExplorer.Explorer;
using ResultsExplorer.Resources;
using ResultsExplorer.Sdx;
using static ResultsExplorer.Wpf.HostInteropData;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Versioning;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;

#nullable enable
namespace ResultsExplorer.Explorer
{
    public partial class ResultsExplorerClass : AvfClient, System.Windows.Forms.IWin32Window, IDisposable
    {
        #region bim
        /// <summary>
        /// Collects visible AnalyticalMember ids from six listed categories, each stored as id→id.
        /// Returns false if the view shows none, if the stored selection leaves nothing, if no
        /// element matched a category (with no message), or if any exception occurs.
        /// </summary>
        private bool Visualizer_GetBarElementIds(UIApplication app, out Dictionary<long, long> elemAnalyticalId)
        {
            // The out value is set before the try block, so every early false return hands the
            // caller null.
            elemAnalyticalId = null;
            try
            {
                if (!RevitHelpers.GetVisibleModelElementId(app.ActiveUIDocument.ActiveView, typeof(AnalyticalMember), out List<ElementId> uiModelElementIds))
                {
                    Visualizer_ShowNoModelMessage(new(Resources.Resources.String_CaptionWarning, Resources.Resources.Info_AnalyticalModelHidden));
                    return false;
                }

                // Key and value are the same id, so a pair survives the selection check below only
                // if the selection maps that id to itself.
                elemAnalyticalId = [];
                foreach (var item in uiModelElementIds)
                {
                    var element = app.ActiveUIDocument.Document.GetElement(item);
                    switch (element.Category.Id.Value)
                    {
                        case -2009662 or -2009636 or -2009633 or -2009630 or
                             -2001332 or -2001331:
                            elemAnalyticalId.Add(item.Value, item.Value);
                            break;
                    }
                }
                // With no stored selection, every category match is kept unchanged.
                if (!elemAnalyticalId.IsNullOrEmpty())
                {
                    var _pair = elemAnalyticalId.ToList();
                    if (!Visualizer_SelectedElementAnalyticalId.IsNullOrEmpty())
                    {
                        // Contains on a KeyValuePair compares both key and value. For example,
                        // visible {101→101, 102→102} and selection {101→101, 205→300} leave only
                        // 101→101.
                        _pair = _pair.Where(pair => Visualizer_SelectedElementAnalyticalId.Contains(pair)).ToList();
                        // An empty intersection gets its own warning, separate from the
                        // hidden-model message used when nothing is visible.
                        if (_pair.Count() == 0)
                        {
                            HandleMessage(new KeyValuePair<string, string>(Resources.Resources.String_CaptionWarning, Resources.Resources.Dialog_Verification_NoResults_Part_Selection));
                            return false;
                        }
                        else
                        {
                            elemAnalyticalId = new Dictionary<long, long>(_pair.Count());
                            foreach (var item in _pair)
                                elemAnalyticalId.Add(item.Key, item.Value);
                        }
                    }
                }
            }
            catch { return false; }
            return !elemAnalyticalId.IsNullOrEmpty();
        }

        /// <summary>
        /// Does the same as the bar collector for AnalyticalPanel elements in five listed
        /// categories, with the same selection rule and the same failure cases.
        /// </summary>
        private bool Visualizer_GetSurfacesElementIds(Autodesk.Revit.UI.UIApplication app, out Dictionary<long, long> elemAnalyticalId)
        {
            elemAnalyticalId = null;
            try
            {
                if (!RevitHelpers.GetVisibleModelElementId(app.ActiveUIDocument.ActiveView, typeof(AnalyticalPanel), out List<ElementId> uiModelElementIds))
                {
                    Visualizer_ShowNoModelMessage(new(Resources.Resources.String_CaptionWarning, Resources.Resources.Info_AnalyticalModelHidden));
                    return false;
                }

                List<long> modelElementIds = Project_Header.Element.Keys.ToList();

                elemAnalyticalId = [];
                foreach (var item in uiModelElementIds)
                {
                    var element = app.ActiveUIDocument.Document.GetElement(item);
                    switch (element.Category.Id.Value)
                    {
                        case -2009664 or -2009640 or -2009639 or
                             -2000546 or -2000545:
                            elemAnalyticalId.Add(item.Value, item.Value);
                            break;
                    }
                }
                if (!elemAnalyticalId.IsNullOrEmpty())
                {
                    var _pair = elemAnalyticalId.ToList();
                    if (!Visualizer_SelectedElementAnalyticalId.IsNullOrEmpty())
                    {
                        _pair = _pair.Where(pair => Visualizer_SelectedElementAnalyticalId.Contains(pair)).ToList();
                        if (_pair.Count() == 0)
                        {
                            HandleMessage(new KeyValuePair<string, string>(Resources.Resources.String_CaptionWarning, Resources.Resources.Dialog_Verification_NoResults_Part_Selection));
                            return false;
                        }
                        else
                        {
                            elemAnalyticalId = new Dictionary<long, long>(_pair.Count());
                            foreach (var item in _pair)
                                elemAnalyticalId.Add(item.Key, item.Value);
                        }
                    }
                }
            }
            catch { return false; }
            return !elemAnalyticalId.IsNullOrEmpty();
        }

        /// <summary>
        /// Builds the element filter used by Visualizer_GetElementIds. A non-null reference list
        /// always wins and ignores the flag value. Otherwise each SelectedByOptions flag set in the
        /// filter bit mask adds an equals rule on one parameter. The rules are OR-ed, so an element
        /// passes if it matches any chosen kind. A null return means no filtering.
        /// </summary>
        public static ElementFilter GetFilter(int filter, IList<Reference> FilterSele)
        {
            ElementFilter elelFilter = null;
            try
            {
                if (null != FilterSele)
                {
                    // References with an invalid element id are dropped and duplicates removed
                    // before the id set filter is built.
                    ICollection<ElementId> filterEleId = FilterSele.Where(r => r.ElementId != ElementId.InvalidElementId).Select(r => r.ElementId).Distinct().ToList();
                    return new ElementIdSetFilter(filterEleId);
                }

                // Every rule below tests this one parameter; only the compared value differs per
                // option.
                var parameter = new ElementId((BuiltInParameter)(-1013453));
                List<ElementId> bics = [];
                List<FilterRule> values = [];
                // Enum.GetValues lists members in ascending value order. Reaching None or All
                // returns null at once, whatever other flags are set.
                foreach (SelectedByOptions template in System.Enum.GetValues(typeof(SelectedByOptions)))
                {
                    if ((filter & (int)template) == 0)
                        continue;

                    switch (template)
                    {
                        case SelectedByOptions.None or SelectedByOptions.All:
                            return elelFilter;
                        // For example, a mask with the Columns and Beams bits set yields two
                        // rules, parameter equals 1 and parameter equals 0, so either kind passes.
                        case SelectedByOptions.Columns:
                            bics.Add(new ElementId((BuiltInCategory)(-2009662)));
                            values.Add(ParameterFilterRuleFactory.CreateEqualsRule(parameter, 1));
                            break;
                        case SelectedByOptions.Beams:
                            bics.Add(new ElementId((BuiltInCategory)(-2009662)));
                            values.Add(ParameterFilterRuleFactory.CreateEqualsRule(parameter, 0));
                            break;
                        case SelectedByOptions.Walls:
                            bics.Add(new ElementId((BuiltInCategory)(-2009664)));
                            values.Add(ParameterFilterRuleFactory.CreateEqualsRule(parameter, 6));
                            break;
                        case SelectedByOptions.Floors:
                            bics.Add(new ElementId((BuiltInCategory)(-2009664)));
                            values.Add(ParameterFilterRuleFactory.CreateEqualsRule(parameter, 5));
                            break;
                        case SelectedByOptions.Members:
                            bics.Add(new ElementId((BuiltInCategory)(-2009662)));
                            values.Add(ParameterFilterRuleFactory.CreateEqualsRule(parameter, 3));
                            break;
                        case SelectedByOptions.Girders:
                            bics.Add(new ElementId((BuiltInCategory)(-2009662)));
                            values.Add(ParameterFilterRuleFactory.CreateEqualsRule(parameter, 4));
                            break;
                        case SelectedByOptions.Panels:
                            bics.Add(new ElementId((BuiltInCategory)(-2009664)));
                            values.Add(ParameterFilterRuleFactory.CreateEqualsRule(parameter, 7));
                            break;
                        case SelectedByOptions.Claddings:
                            bics.Add(new ElementId((BuiltInCategory)(-2009664)));
                            values.Add(ParameterFilterRuleFactory.CreateEqualsRule(parameter, 8));
                            break;
                    }
                }

                if (bics.Count > 0 && values.Count > 0)
                {
                    IList<ElementFilter> param = [];
                    // Each rule becomes its own ElementParameterFilter, because LogicalOrFilter
                    // combines filters, not rules.
                    foreach (var equalsRule in values)
                        param.Add(new ElementParameterFilter(equalsRule));
                    return new LogicalOrFilter(param);
                }
            }
            catch (System.Exception ex)
            {
                // Any failure is rethrown as a plain System.Exception carrying only the message.
                // Visualizer_GetElementIds catches it and returns false.
                var errorMessage = "SetSelectBy() failed: " + ex.Message;
                throw new System.Exception(errorMessage);
            }

            return elelFilter;
        }

        /// <summary>
        /// General id collector. It filters the visible AnalyticalElement ids, limits
        /// Project_Header elements to those with the requested physical results, and maps them to
        /// analytical ids through RevitHelpers. It then applies the stored selection and keeps only
        /// pairs whose analytical id is visible. Pairs keyed 0 pass both checks.
        /// </summary>
        private bool Visualizer_GetElementIds(UIApplication app, List<int> physicalIds, int filter, IList<Reference> filterSele, out Dictionary<long, long> elemAnalyticalId)
        {
            // The counter stays 0 unless a filter actually ran. The final empty-result branch uses
            // it to decide whether to warn.
            elemAnalyticalId = null; int _CountBeforFiltering = 0;
            try
            {
                elemAnalyticalId = null;
                if (!RevitHelpers.GetVisibleModelElementId(app.ActiveUIDocument.ActiveView, typeof(AnalyticalElement), out List<long> visibleAnalyticalElementIds))
                {
                    Visualizer_ShowNoModelMessage(new(Resources.Resources.String_CaptionWarning, Resources.Resources.Info_AnalyticalModelHidden));
                    return false;
                }
                if (filter != 0)
                {
                    var doc = app.ActiveUIDocument.Document;
                    ElementFilter elelFilter = GetFilter(filter, filterSele);
                    if (elelFilter != null)
                    {
                        _CountBeforFiltering = visibleAnalyticalElementIds.Count;
                        // Each id is tested with PassesFilter against the active document, so the
                        // cost grows with the number of visible elements.
                        visibleAnalyticalElementIds = visibleAnalyticalElementIds.Where(id => elelFilter.PassesFilter(doc, new ElementId(id))).ToList();
                    }
                }

                var modelElementIds = Project_Header.Element.Keys.ToList();

                // A null physicalIds means no restriction. For example, with physicalIds [3], an
                // element whose Result keys are {1,3} stays and one with {2} is dropped.
                if (physicalIds != null)
                    modelElementIds = modelElementIds.Where(id => Project_Header.Element[id].Result.Keys.Any(phys => physicalIds.Contains(phys))).ToList();

                elemAnalyticalId = RevitHelpers.GetElementAnalyticalModelIds(app.ActiveUIDocument.Document, modelElementIds);
                if (!elemAnalyticalId.IsNullOrEmpty())
                {
                    var _pair = elemAnalyticalId.ToList();
                    if (!Visualizer_SelectedElementAnalyticalId.IsNullOrEmpty())
                    {
                        // Entries keyed 0 are kept whatever the selection holds; every other pair
                        // must match the selection on both key and value.
                        _pair = _pair.Where(pair => pair.Key == 0 || Visualizer_SelectedElementAnalyticalId.Contains(pair)).ToList();
                        if (_pair.Count() == 0)
                        {
                            HandleMessage(new KeyValuePair<string, string>(Resources.Resources.String_CaptionWarning, Resources.Resources.Dialog_Verification_NoResults_Part_Selection));
                            return false;
                        }
                        // The visible list is narrowed to analytical ids that occur as values in
                        // the stored selection, so the visibility check below also honours the
                        // selection.
                        visibleAnalyticalElementIds = visibleAnalyticalElementIds.Where(id => Visualizer_SelectedElementAnalyticalId.ContainsValue(id)).ToList();
                        if (_pair.Count() == 0)
                        {
                            Visualizer_ShowNoModelMessage(new(Resources.Resources.String_CaptionWarning, Resources.Resources.Info_AnalyticalModelHiddenForSet));
                            return false;
                        }
                    }
                    // Keeps pairs whose analytical id (the value) is still visible. For example,
                    // {0→0, 10→500, 11→501} with visible {500} becomes {0→0, 10→500}.
                    _pair = _pair.Where(pair => pair.Key == 0 || visibleAnalyticalElementIds.Contains(pair.Value)).ToList();
                    if (_pair.Count() == 0)
                    {
                        // When a filter ran over a non-empty visible list, the empty result is the
                        // filter's doing and no warning is shown.
                        if (_CountBeforFiltering == 0) Visualizer_ShowNoModelMessage(new(Resources.Resources.String_CaptionWarning, Resources.Resources.Info_AnalyticalModelHiddenForSet));
                        return false;
                    }
                    else
                    {
                        elemAnalyticalId = new Dictionary<long, long>(_pair.Count());
                        foreach (var item in _pair)
                            elemAnalyticalId.Add(item.Key, item.Value);
                    }
                }
            }
            catch { return false; }
            return !elemAnalyticalId.IsNullOrEmpty();
        }

        /// <summary>
        /// Splits the chosen result rows into six dictionaries keyed by IdPhysical, one per display
        /// setting, so later lookups need only the physical id. Returns false with all outputs null
        /// when the list is null or empty. A repeated IdPhysical makes Dictionary.Add throw, and
        /// nothing here catches it.
        /// </summary>
        private bool Visualizer_GetResultsData(List<DialogGridTreeResult> results, out Dictionary<int, StyleKey> selectedStyle, out Dictionary<int, string> selectedUnitName, out Dictionary<int, double> selectedUnitMultiplier, out Dictionary<int, double> selectedScaleFactor, out Dictionary<int, double> selectedMinValue, out Dictionary<int, double> selectedMaxValue)
        {
            selectedStyle = null; selectedUnitName = null; selectedUnitMultiplier = null; selectedScaleFactor = null;
            selectedMinValue = null; selectedMaxValue = null;

            if (results.IsNullOrEmpty()) return false;
            selectedStyle = new(results.Count); selectedUnitName = new(results.Count); selectedUnitMultiplier = new(results.Count);
            selectedScaleFactor = new(results.Count); selectedMinValue = new(results.Count); selectedMaxValue = new(results.Count);
            foreach (var item in results)
            {
                selectedStyle.Add(item.IdPhysical, item.Style);
                selectedUnitName.Add(item.IdPhysical, item.Unit);
                selectedUnitMultiplier.Add(item.IdPhysical, item.UnitMultiplier);
                selectedScaleFactor.Add(item.IdPhysical, item.ScaleFactor);
                selectedMinValue.Add(item.IdPhysical, item.MinValue);
                selectedMaxValue.Add(item.IdPhysical, item.MaxValue);
            }
            return true;
        }

        /// <summary>
        /// Builds, for the element keyed 0, a map from each node's IdRelative to the running
        /// indices of its nodes. Returns false only when either input is empty or null; exceptions
        /// inside the loop are swallowed.
        /// </summary>
        private bool Visualizer_GetElementNodes(Dictionary<long, long> elementAnalyticalIds, Dictionary<long, KeyValuePair<GeometryObject, Reference>> elementGeometry, out Dictionary<long, List<int>> zeroElementNodeIndices)
        {
            zeroElementNodeIndices = null;

            if (elementAnalyticalIds.IsNullOrEmpty()) return false;
            if (Project_Header.Node.IsNullOrEmpty()) return false;
            foreach (var item in elementAnalyticalIds.Keys)
            {
                // Iteration stops at the first nonzero key, so work happens only while keys equal
                // 0.
                if (item != 0) break;

                try
                {
                    SortedList<long, SdxNode> selectedNodes = null; List<XYZ> _Nodes = null;

                    Dictionary<int, int> _Indexes = null;

                    if (item == 0)
                    {
                        // Project_Header.Node[0] is a SortedList, so node ids are visited in
                        // ascending order and the running index follows that order.
                        selectedNodes = Project_Header.Node[item];
                        _Nodes = new(selectedNodes.Count);
                        _Indexes = new(selectedNodes.Count);
                    }
                    else
                    {
                        selectedNodes = new(); _Nodes = new(11); _Indexes = new(11);
                    }

                    if (item == 0) zeroElementNodeIndices = new();
                    // For example, node ids 5, 7 and 9 get indices 0, 1 and 2. With IdRelative
                    // values 1, 1 and 2, the result is {1:[0,1], 2:[2]}.
                    int _RunningIndex = 0; // The mapping structure must assign to each node a running Index over all nodes.
                    foreach (var nodeId in selectedNodes.Keys)
                    {
                        var nodeIdAsInt = (int)nodeId;
                        SdxNode node = null;
                        if (item == 0)
                        {
                            node = selectedNodes[nodeIdAsInt];
                            _Nodes.Add(new XYZ(node.X, node.Y, node.Z) / 0.3048); //m in ft, factor for m to ft
                        }

                        if (item == 0)
                        {
                            // The list for an IdRelative is created on its first occurrence. Later
                            // nodes with the same IdRelative append to it.
                            if (!zeroElementNodeIndices.ContainsKey(node.IdRelative)) zeroElementNodeIndices.Add(node.IdRelative, new());
                            zeroElementNodeIndices[node.IdRelative].Add(_RunningIndex);
                        }

                        _Indexes.Add(nodeIdAsInt, _RunningIndex++);
                    }
                }
                catch { }
            }
            return true;
        }

        /// <summary>
        /// Reorders nodes along a curve. nodeToIndex maps a physical id to its position in nodes,
        /// and each node is projected onto the curve to get its curve parameter. The outputs list
        /// the nodes in the order the comparer sorts those parameters, plus a physical id→new
        /// position map. Only curve and nodes are checked; nodeToIndex must be non-null and its
        /// values valid indices into nodes.
        /// </summary>
        private bool Visualizer_GetElementNodesSortedByDistance(Curve curve, List<XYZ> nodes, Dictionary<int, int> nodeToIndex, out List<XYZ> nodesByDist, out Dictionary<int, int> nodeToIndexByDist)
        {
            nodesByDist = null;
            nodeToIndexByDist = null;
            if (null == curve || nodes.IsNullOrEmpty()) return false;

            var nodesAndParams = new List<KeyValuePair<double, int>>(nodes.Count);

            foreach (var item in nodeToIndex)
                nodesAndParams.Add(new(curve.Project(nodes[item.Value]).Parameter, item.Key));

            nodesAndParams.Sort(new Visualizer_NodeComparerByDistance());

            nodeToIndexByDist = new(nodesAndParams.Count); nodesByDist = new(nodesAndParams.Count);
            for (int i = 0; i < nodesAndParams.Count; i++)
            {
                // For example, if nodeToIndex is {A→0, B→1} and the comparer puts B first, the
                // result is {B→0, A→1} with nodesByDist [nodes[1], nodes[0]].
                var _physicalID = nodesAndParams[i].Value; //nodeToIndex[PhysicalID] should be the original index of the i-th item closest in distance
                nodeToIndexByDist.Add(_physicalID, i);
                nodesByDist.Add(nodes[nodeToIndex[_physicalID]]);
            }
            return true;
        }
        #endregion

        /// <summary>
        /// Shorthand for the two-argument overload with its flag set to false.
        /// </summary>
        private string Visualizer_GetResultName(int idPhysical) => Visualizer_GetResultName(idPhysical, false);
    }
}
