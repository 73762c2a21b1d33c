/*
 * Holds the state of the results dialog for one analysis. This covers the SDX header and structure
 * file entries, three standalone physical results (span direction, local system, global system)
 * and a tree of result nodes in Result. It also keeps the selected model, analysis and load case
 * ids, the filter settings and the names of expanded accordions. The copy constructor rebuilds
 * every tree node, so a copy can be edited without touching its source. CopyViewStateTo carries
 * checked and expanded flags onto a freshly built tree by matching nodes on text and physical id.
 * The other methods walk Result recursively, treating nodes with children as groups and IsPhysical
 * leaves as selectable results, to read or write checked, style and expansion state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ResultsExplorer.Avf;
using ResultsExplorer.GridTree;
using ResultsExplorer.Sdx;
using ResultsExplorer.Wpf;

namespace ResultsExplorer.Dialog
{
    /// <summary>
    /// Contains every data related to a specific analysis and is passed through command-line to
    /// Load Case Dialog / Structural Rib / Structural Foundation
    /// </summary>
    public class DialogDataView
    {
        /// <summary>
        /// Builds a blank view: the file entries take the SDX header and structure file names, and
        /// the three special results are made unchecked through FalseResult. Result starts as an
        /// empty list, not null, so the query methods return empty lists here instead of null. The
        /// selected ids keep their type defaults: a null string, Guid.Empty and a null ElementId.
        /// </summary>
        public DialogDataView()
        {
            Header = DialogGridTreeFile.Header();
            Structure = DialogGridTreeFile.Structure();

            SpanDirection = DialogGridTreeResult.FalseResult(SdxData.EFalsePhysical.I_FLS_SPAN_DIRECTION);
            GlobalSystem = DialogGridTreeResult.FalseResult(SdxData.EFalsePhysical.I_FLS_GLOBAL_SYSTEM);
            LocalSystem = DialogGridTreeResult.FalseResult(SdxData.EFalsePhysical.I_FLS_LOCAL_SYSTEM);

            Result = new List<DialogGridTreeResult>();

            expandedAccordions = new List<string>();
            // 0 marks the rule as unset; GetFilterRule reports it as 1.
            FilterRule = 0;
            FilterSele = null;
        }

        /// <summary>
        /// Copies data deeply: the file entries, the three special results and each node of Result
        /// are rebuilt through their copy constructors, so changing checked or expanded flags here
        /// does not reach data. FilterSele is assigned by reference, so both views share the same
        /// list object. A null argument leaves every property at its default, including a null
        /// Result.
        /// </summary>
        public DialogDataView(DialogDataView data)
        {
            if (data != null)
            {
                Header = new DialogGridTreeFile(data.Header);
                Structure = new DialogGridTreeFile(data.Structure);
                SpanDirection = new DialogGridTreeResult(data.SpanDirection);
                LocalSystem = new DialogGridTreeResult(data.LocalSystem);
                GlobalSystem = new DialogGridTreeResult(data.GlobalSystem);
                expandedAccordions = new List<string>(data.expandedAccordions);
                FilterRule = data.FilterRule;
                FilterSele = data.FilterSele;

                // A null Result in the source stays null here, and the query methods then return
                // null.
                if (data.Result != null)
                {
                    if (data.Result.Count > 0)
                    {
                        Result = new List<DialogGridTreeResult>(data.Result.Count);

                        foreach (DialogGridTreeResult result in data.Result)
                        {
                            Result.Add(new DialogGridTreeResult(result));
                        }
                    }
                    else
                    {
                        Result = new List<DialogGridTreeResult>();
                    }
                }

                SelectedAnalysisId = data.SelectedAnalysisId;
                SelectedLoadCaseId = data.SelectedLoadCaseId;
                SelectedModelId = data.SelectedModelId;
            }
        }

        /// <summary>
        /// Current fem model project id
        /// </summary>
        public string SelectedModelId { get; set; }

        /// <summary>
        /// Current adp model id
        /// </summary>
        public Guid SelectedAnalysisId { get; set; }

        /// <summary>
        /// Revit Load case id
        /// </summary>
        public ElementId SelectedLoadCaseId { get; set; }

        public DialogGridTreeFile Header { get; set; }

        public DialogGridTreeFile Structure { get; set; }

        public List<DialogGridTreeResult> Result { get; set; }

        public int FilterRule { get; set; }

        public IList<Reference> FilterSele { get; set; }

        public List<string> expandedAccordions { get; set; }

        public DialogGridTreeResult SpanDirection { get; set; }

        public DialogGridTreeResult LocalSystem { get; set; }

        public DialogGridTreeResult GlobalSystem { get; set; }

        /// <summary>
        /// Only a null reference counts as empty; a view with no results is still valid.
        /// </summary>
        public static bool IsNullOrEmpty(DialogDataView dataView)
        {
            return dataView == null;
        }

        public bool IsValid()
        {
            return !IsNullOrEmpty(this);
        }

        /// <summary>
        /// Looks only at top-level nodes, returning the IdGroup of each one that has IdMeasure 0
        /// and is collapsed. Nodes with any other IdMeasure are skipped. Two collapsed nodes
        /// sharing a group give that group twice. Returns null when Result is null.
        /// </summary>
        public List<int> GetNoExpandedGroup()
        {
            if (Result == null)
                return null;

            List<int> idGroups = new List<int>();
            for (int i = 0; i < Result.Count; ++i)
            {
                if (Result[i].IdMeasure == 0 && Result[i].IsExpanded == false)
                    idGroups.Add(Result[i].IdGroup);
            }
            return idGroups;
        }

        /// <summary>
        /// Collects the IdMeasure of each expanded parent. The helper stops descending at a parent
        /// with a positive IdMeasure, so measure nodes nested beneath it are never reported.
        /// </summary>
        public List<int> GetExpandedNodeIds()
        {
            if (Result == null)
                return null;

            List<int> idNodes = new List<int>();
            for (int i = 0; i < Result.Count; ++i)
            {
                GetExpandedNodeIds(Result[i], idNodes);
            }
            return idNodes;
        }

        /// <summary>
        /// Gathers the distinct styles of checked physical leaves in depth-first order.
        /// De-duplication uses List.Contains, so what counts as the same style depends on
        /// StyleKey's Equals.
        /// </summary>
        public List<StyleKey> GetCheckedResultsStyles()
        {
            if (Result == null)
                return null;

            List<StyleKey> streeStyle = new List<StyleKey>();
            for (int i = 0; i < Result.Count; ++i)
            {
                GetCheckedResultsStyles(Result[i], streeStyle);
            }
            return streeStyle;
        }
        

        /// <summary>
        /// Depth-first search for a leaf whose IdPhysical equals id. StyleKey.Default() stands for
        /// "not found", so a matching leaf whose style is the default cannot be told apart from no
        /// match, and the search moves on past it. A parent's own IdPhysical is never compared.
        /// </summary>
        private StyleKey GetDisplayStyle(DialogGridTreeResult result, int id)
        {
            if (result.IsParent)
            {
                StyleKey ds;

                for (int i = 0; i < result.Children.Count; ++i)
                {
                    ds = GetDisplayStyle(result.Children[i], id);
                    if (!ds.isDefault())
                    {
                        return ds;
                    }
                }
            }
            else if (result.IdPhysical == id)
            {
                return result.Style;
            }
            return StyleKey.Default();
        }

        /// <summary>
        /// Returns the style of the first matching leaf in tree order, or the default style when
        /// nothing matches or Result is null. The three special results are not searched.
        /// </summary>
        public StyleKey GetDisplayStyle(int id)
        {
            if (Result != null)
            {
                StyleKey ds;

                for (int i = 0; i < Result.Count; ++i)
                {
                    ds = GetDisplayStyle(Result[i], id);
                    if (!ds.isDefault())
                    {
                        return ds;
                    }
                }
            }
            return StyleKey.Default();
        }

        /// <summary>
        /// Distinct IdPhysical values of checked physical leaves, in traversal order. For example,
        /// checked leaves with ids 5, 7 and 5 under different groups give [5, 7].
        /// </summary>
        public List<int> GetCheckedResultIds()
        {
            if (Result == null)
                return null;

            List<int> listId = new List<int>();
            for (int i = 0; i < Result.Count; ++i)
            {
                GetCheckedResultsIds(Result[i], listId);
            }
            return listId;
        }

        /// <summary>
        /// Returns the checked leaf nodes themselves rather than copies, so callers can edit them
        /// in place.
        /// </summary>
        public List<DialogGridTreeResult> GetCheckedResults()
        {
            if (Result == null)
                return null;

            List<DialogGridTreeResult> listTree = new List<DialogGridTreeResult>();
            for (int i = 0; i < Result.Count; i++)
            {
                GetCheckedResults(Result[i], listTree);
            }
            return listTree;
        }

        /// <summary>
        /// Any non-zero value, negatives included, is returned unchanged; only 0 becomes 1.
        /// </summary>
        public int GetFilterRule()
        {
            if (FilterRule != 0) return FilterRule;
            else return 1;
        }

        public IList<Reference> GetFilterSele()
        {
            return FilterSele;
        }

        /// <summary>
        /// The three special results are tested first, then each top-level node recursively; the
        /// first checked node found ends the search.
        /// </summary>
        public bool IsAnyResultChecked()
        {
            if (SpanDirection.IsChecked || LocalSystem.IsChecked || GlobalSystem.IsChecked)
            {
                return true;
            }
            if (Result != null)
            {
                foreach (DialogGridTreeResult result in Result)
                {
                    if (IsAnyResultChecked(result))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Copies UI state from this view onto dataView. The checked flags of the three special
        /// results are copied directly. Each top-level node here then updates the first node in
        /// dataView.Result that CopyResultStateFromTo accepts. Nodes in dataView that match nothing
        /// keep their own state, and nodes here without a counterpart are dropped.
        /// </summary>
        public void CopyViewStateTo(DialogDataView dataView)
        {
            if (dataView == null)
                return;

            dataView.SpanDirection.IsChecked = SpanDirection.IsChecked;
            dataView.LocalSystem.IsChecked = LocalSystem.IsChecked;
            dataView.GlobalSystem.IsChecked = GlobalSystem.IsChecked;

            foreach (DialogGridTreeResult oldResult in Result)
            {
                if (oldResult != null)
                {
                    foreach (DialogGridTreeResult newResult in dataView.Result)
                    {
                        if (newResult != null)
                        {
                            // Stop at the first match so one old node updates at most one new
                            // node.
                            if (CopyResultStateFromTo(oldResult, newResult))
                                break;
                        }
                    }
                }
            }
        }

        #region Private Methods

        /// <summary>
        /// Nodes match when their Text is equal and either both are physical with the same
        /// IdPhysical or both have children. A leaf never matches a parent, and two nodes that are
        /// neither physical nor parents never match.
        /// </summary>
        private bool IsTheSameResult(DialogGridTreeResult result01, DialogGridTreeResult result02)
        {
            if (result01 == null || result02 == null)
                return false;

            return result01.Text == result02.Text && ((result01.IsPhysical && result02.IsPhysical && result01.IdPhysical == result02.IdPhysical) || (result01.IsParent && result02.IsParent));
        }

        /// <summary>
        /// Returns false and changes nothing when the nodes don't match. For parents it copies
        /// IsExpanded, then pairs each old child with the first matching new child recursively; a
        /// parent's IsChecked is not copied. For physical leaves it copies IsChecked only. A node
        /// that is both parent and physical takes the parent branch.
        /// </summary>
        private bool CopyResultStateFromTo(DialogGridTreeResult oldResult, DialogGridTreeResult newResult)
        {
            if (!IsTheSameResult(oldResult, newResult))
                return false;

            if (oldResult.IsParent)
            {
                newResult.IsExpanded = oldResult.IsExpanded;

                foreach (DialogGridTreeResult oldSubResult in oldResult.Children)
                {
                    if (oldSubResult != null)
                    {
                        foreach (DialogGridTreeResult newSubResult in newResult.Children)
                        {
                            if (newSubResult != null)
                            {
                                if (CopyResultStateFromTo(oldSubResult, newSubResult))
                                    break;
                            }
                        }
                    }
                }
            }
            else if (oldResult.IsPhysical)
            {
                newResult.IsChecked = oldResult.IsChecked;
            }

            return true;
        }


        /// <summary>
        /// A physical node reports its own flag even if it has children; otherwise a parent is true
        /// when any descendant is. A node that is neither yields false.
        /// </summary>
        private bool IsAnyResultChecked(DialogGridTreeResult result)
        {
            if (result == null)
                return false;

            if (result.IsPhysical)
            {
                return result.IsChecked;
            }
            else if (result.IsParent)
            {
                foreach (DialogGridTreeResult subresult in result.Children)
                {
                    if (IsAnyResultChecked(subresult))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Only parents contribute. A parent with a positive IdMeasure adds that id when it is
        /// expanded, and its children are not visited. A parent with IdMeasure 0 or less is just
        /// walked through.
        /// </summary>
        private void GetExpandedNodeIds(DialogGridTreeResult result, List<int> idCollection)
        {
            if (result == null || idCollection == null)
                return;

            if (result.IsParent)
            {
                if (result.IdMeasure > 0)
                {
                    if (result.IsExpanded)
                        idCollection.Add(result.IdMeasure);
                }
                else
                {
                    for (int i = 0; i < result.Children.Count; i++)
                    {
                        GetExpandedNodeIds(result.Children[i], idCollection);
                    }
                }
            }
        }

        /// <summary>
        /// IsParent is tested before IsPhysical, so a physical node that has children is treated as
        /// a group and its own style is ignored.
        /// </summary>
        private void GetCheckedResultsStyles(DialogGridTreeResult result, List<StyleKey> styleCollection)
        {
            if (result == null || styleCollection == null)
                return;

            if (result.IsParent)
            {
                for (int i = 0; i < result.Children.Count; i++)
                {
                    GetCheckedResultsStyles(result.Children[i], styleCollection);
                }
            }
            else if (result.IsPhysical && result.IsChecked)
            {
                if (styleCollection.Contains(result.Style) == false)
                    styleCollection.Add(result.Style);
            }
        }

        private void GetCheckedResultsIds(DialogGridTreeResult result, List<int> idCollection)
        {
            if (result == null || idCollection == null)
                return;

            if (result.IsParent)
            {
                for (int i = 0; i < result.Children.Count; i++)
                {
                    GetCheckedResultsIds(result.Children[i], idCollection);
                }
            }
            else if (result.IsPhysical && result.IsChecked)
            {
                if (idCollection.Contains(result.IdPhysical) == false)
                    idCollection.Add(result.IdPhysical);
            }
        }

        /// <summary>
        /// Same walk as the id helper, but it collects node references; Contains compares them by
        /// reference unless DialogGridTreeResult overrides Equals.
        /// </summary>
        private void GetCheckedResults(DialogGridTreeResult result, List<DialogGridTreeResult> resultCollection)
        {
            if (result == null || resultCollection == null)
                return;

            if (result.IsParent)
            {
                for (int i = 0; i < result.Children.Count; i++)
                {
                    GetCheckedResults(result.Children[i], resultCollection);
                }
            }
            else if (result.IsPhysical && result.IsChecked)
            {
                if (resultCollection.Contains(result) == false)
                    resultCollection.Add(result);
            }
        }

        /// <summary>
        /// Makes the checked set match ids. Physical leaves in ids become checked, and every other
        /// non-parent node becomes unchecked. Returns true only when no physical leaf changed
        /// state. Example: leaf 3 checked and leaf 4 unchecked, with ids {4}, end as 3 unchecked
        /// and 4 checked, and the call returns false.
        /// </summary>
        private bool CheckResultsByIds(DialogGridTreeResult result, HashSet<int> ids)
        {
            bool isSameStatus = true;

            if (result == null || ids == null)
                return false;

            if (result.IsParent)
            {
                for (int i = 0; i < result.Children.Count; i++)
                {
                    // The recursive call is evaluated first in the condition, so every child is
                    // updated even after a change has already been found.
                    if ((CheckResultsByIds(result.Children[i], ids) == false) && isSameStatus == true)
                        isSameStatus = false;
                }
            }
            else if (result.IsPhysical && ids.Contains(result.IdPhysical))
            {
                if (!result.IsChecked)
                    isSameStatus = false;

                result.IsChecked = true;
            }
            else
            {
                if (result.IsPhysical && result.IsChecked)
                    isSameStatus = false;

                result.IsChecked = false;
            }

            return isSameStatus;
        }

        /// <summary>
        /// Copies ids into a HashSet for constant-time lookups, then applies the private overload
        /// to each top-level node. Returns true when the tree was already in the requested state,
        /// and false when anything changed or when Result or ids is null. The three special results
        /// are left alone.
        /// </summary>
        public bool CheckResultsByIds(List<int> ids)
        {
            bool isSameStatus = true;

            if (Result == null || ids == null)
                return false;

            HashSet<int> hashIds = new HashSet<int>(ids);
            for (int i = 0; i < Result.Count; i++)
            {
                if ((CheckResultsByIds(Result[i], hashIds) == false) && isSameStatus == true)
                    isSameStatus = false;
            }
            return isSameStatus;
        }

        /// <summary>
        /// A leaf gets the assignment's DisplayStyle when its IdPhysical is in ResultSelection.
        /// Unchecked leaves are skipped while checkedOnly is true. Parents are only walked, never
        /// restyled.
        /// </summary>
        private void AssignDisplayStyleToResults(DialogGridTreeResult result, DisplayStyleAssignmentData displayStyleAssignement, bool checkedOnly)
        {
            if (result.IsParent)
            {
                for (int i = 0; i < result.Children.Count; ++i)
                {
                    AssignDisplayStyleToResults(result.Children[i], displayStyleAssignement, checkedOnly);
                }
            }
            else if (result.IsChecked || checkedOnly == false)
            {
                if (displayStyleAssignement != null &&
                    displayStyleAssignement.ResultSelection.Contains(result.IdPhysical))
                    result.Style = displayStyleAssignement.DisplayStyle;
            }
        }

        /// <summary>
        /// Pass checkedOnly false to restyle every selected leaf, checked or not.
        /// </summary>
        public void AssignDisplayStyleToResults(DisplayStyleAssignmentData displayStyleAssignment, bool checkedOnly = true)
        {
            if (displayStyleAssignment != null && Result != null)
            {
                for (int i = 0; i < Result.Count; ++i)
                {
                    AssignDisplayStyleToResults(Result[i], displayStyleAssignment, checkedOnly);
                }
            }
        }

        /// <summary>
        /// Records expansion state sent by the dialog. A single-item Items holding one of the
        /// marker strings updates expandedAccordions; the results-tab marker then also goes on to
        /// the loop below. Any other input expands children of the first top-level node with the
        /// matching IdGroup.
        /// </summary>
        public void SaveExpandedItems(ExpandedItemsInfo expandedItemsInfo)
        {
            if (Result == null)
                return;

            bool processPreset = false;

            // Accordion 
            if (expandedItemsInfo.Items.Length == 1)
            {
                switch (expandedItemsInfo.Items[0])
                {
                    case "## ResultsTabType ##":
                        {
                            processPreset = true;
                            // RemoveAll runs first so at most one resTab- entry remains. For
                            // example, GroupId 3 replaces any earlier entry with "resTab-3".
                            expandedAccordions.RemoveAll(item => item.StartsWith("resTab-"));
                            expandedAccordions.Add("resTab-" + expandedItemsInfo.GroupId);
                        }
                        break;
                    case "## SelectedPreset ##":
                        {
                            expandedAccordions.RemoveAll(item => item.StartsWith("selPreset-"));
                            // A GroupId of 0 or less only clears the previous selPreset- entry.
                            if (expandedItemsInfo.GroupId > 0)
                                expandedAccordions.Add("selPreset-" + expandedItemsInfo.GroupId);
                        }
                        break;
                    case "## SettingsAccordion ##":
                    case "## GridDisplayAccordion ##":
                        {
                            // GroupId picks the action: ACCORDION_GRIDTREE removes the marker name
                            // and ACCORDION_SETTING adds it once. Both return before Result is
                            // touched.
                            if (expandedItemsInfo.GroupId == (int)ExpandedItemsInfo.EGroupId.ACCORDION_GRIDTREE)
                            {
                                if (expandedAccordions.Contains(expandedItemsInfo.Items[0]))
                                    expandedAccordions.Remove(expandedItemsInfo.Items[0]);
                                return;
                            }
                            else if (expandedItemsInfo.GroupId == (int)ExpandedItemsInfo.EGroupId.ACCORDION_SETTING)
                            {
                                if (!expandedAccordions.Contains(expandedItemsInfo.Items[0]))
                                    expandedAccordions.Add(expandedItemsInfo.Items[0]);
                                return;
                            }
                        }
                        // Any other GroupId falls through to the child-expansion loop with
                        // processPreset still false.
                        break;

                }
            }

            for (int i = 0; i < Result.Count; ++i)
            {
                // Results-tab case: only the top-level nodes whose IdGroup equals GroupId end
                // expanded, and all others are collapsed.
                if (processPreset)
                {
                    if (expandedItemsInfo.GroupId == Result[i].IdGroup)
                    {
                        Result[i].IsExpanded = true;
                    }
                    else
                    {
                        Result[i].IsExpanded = false;
                    }
                }
                else
                {
                    if (Result[i].IdGroup == expandedItemsInfo.GroupId)
                    {
                        // Restore current expandable items by their name
                        for (int j = 0; j < Result[i].Children.Count; j++)
                        {
                            // The match is on exact child Text, so a child whose text differs from
                            // the saved name is collapsed. Items is converted to a list again for
                            // each child.
                            if (expandedItemsInfo.Items.ToList().Contains(Result[i].Children[j].Text))
                            {
                                Result[i].Children[j].IsExpanded = true;
                            }
                            else
                            {
                                Result[i].Children[j].IsExpanded = false;
                            }
                        }
                        // Only the first top-level node with this IdGroup is updated.
                        break;
                    }
                }
            }
        }
        #endregion

    }
}
