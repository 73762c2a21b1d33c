/*
 * Checks Revit changes to analysis display style elements against the styles the Results Explorer
 * grid currently uses. Execute turns the added, modified and deleted ids into flags. For each flag
 * that is set, it collects the active styles whose Id matches one of those ids. Active styles come
 * from walking the result trees reachable through the explorer getter. When an active style was
 * deleted, nodes carrying it go back to the default style and a warning is shown, and every call
 * then makes the explorer re-read the document's defined styles.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ResultsExplorer.Avf;
using ResultsExplorer.Dialog;
using ResultsExplorer.Explorer;

namespace ResultsExplorer.Updaters
{
    internal class AnalysisDisplayStyleUpdater : IUpdater
    {
        #region Fields
        private readonly AddInId _appId;
        private readonly UpdaterId _updaterId;
        /// <summary>
        /// Invoked on each use instead of being held, so the updater sees whichever explorer is
        /// current; a null delegate or null explorer makes each step skip its work.
        /// </summary>
        private readonly Func<ResultsExplorerClass> _explorerGetter;
        /// <summary>
        /// Carries the change flags plus, per flag, the active styles hit; a list is null when its
        /// flag is not set in ChangeType.
        /// </summary>
        private record StyleChangeResult(
            StyleChangeType ChangeType,
            List<StyleKey> ActiveAdded,
            List<StyleKey> ActiveModified,
            List<StyleKey> ActiveRemoved);
        #endregion

        public AnalysisDisplayStyleUpdater(AddInId addInId, Func<ResultsExplorerClass> explorerGetter)
        {
            _explorerGetter = explorerGetter;
            _appId = addInId;
            // Revit identifies the updater by this add-in id and fixed GUID pair, so the GUID has
            // to stay the same for registration and triggers to match.
            _updaterId = new UpdaterId(addInId, new Guid("A86C9A2B-0A8F-4E8D-8C97-3C0F3B9B8F01"));
        }
        // Implement Execute from IUpdater Interface
        public void Execute(UpdaterData data)
        {
            var styleEvaluationResult = verifyAddinStyles(data);

            // ActiveRemoved can only be non-empty when some deleted id equals an active style's
            // Id, so the reset and warning run just in that case.
            if (styleEvaluationResult.ChangeType.HasFlag(StyleChangeType.StylesRemoved) && styleEvaluationResult.ActiveRemoved != null &&
                styleEvaluationResult.ActiveRemoved.Count != 0)
            {
                resetRemovedStyleAssignments(styleEvaluationResult.ActiveRemoved);
                displayWarnings(StyleChangeType.StylesRemoved);
            }
            // Runs on every trigger, after any reset, so the explorer's list of defined styles
            // reflects additions, edits and deletions.
            reloadAddinStyles(data.GetDocument());
        }

        private void reloadAddinStyles(Document doc)
        {
            var explorer = _explorerGetter?.Invoke();
            if (explorer is null) return;
            explorer.GetDefinedStyles(doc);
        }

        #region Private methods
        /// <summary>
        /// Evaluates if styles removed/modified/added affect the addin in operative mode
        /// </summary>        
        /// <returns></returns>
        private StyleChangeResult verifyAddinStyles(UpdaterData data)
        {
            List<ElementId> modifiedIds = [.. data.GetModifiedElementIds()];
            List<ElementId> addedIds = [.. data.GetAddedElementIds()];
            List<ElementId> deletedIds = [.. data.GetDeletedElementIds()];

            StyleChangeType changeType = StyleChangeType.None;

            changeType |= addedIds.Count > 0 ? StyleChangeType.StylesAdded : 0;
            changeType |= modifiedIds.Count > 0 ? StyleChangeType.StylesModified : 0;
            changeType |= deletedIds.Count > 0 ? StyleChangeType.StylesRemoved : 0;

            var activeStyles = getActiveAddinStyles();
            // Returns null when the flag is absent, otherwise the active styles whose Id equals
            // the Value of any given id; an active style with Id 512 and a deleted id of value 512
            // lands in the removed list.
            List<StyleKey> getMatchingActiveStyles(StyleChangeType flagType, ICollection<ElementId> elementIds)
            {
                return changeType.HasFlag(flagType)
                    ? [.. activeStyles.Where(s => elementIds.Any(id => id.Value == s.Id))]
                    : null;
            }
            var activeAdded = getMatchingActiveStyles(StyleChangeType.StylesAdded, addedIds);
            var activeModified = getMatchingActiveStyles(StyleChangeType.StylesModified, modifiedIds);
            var activeRemoved = getMatchingActiveStyles(StyleChangeType.StylesRemoved, deletedIds);

            return new StyleChangeResult(changeType, activeAdded, activeModified, activeRemoved);
        }

        /// <summary>
        /// If a style defined by rmes is deleted from the model but the addin has result assignments, these will become assigned to default
        /// </summary>
        /// <param name="removedStyleIds"></param>
        private void resetRemovedStyleAssignments(List<StyleKey> removedStyleIds)
        {
            var dialog = _explorerGetter?.Invoke();
            if (dialog?.Dialog_DataSet?.View?.Result == null) return;

            void assignDefaultStyle(DialogGridTreeResult node)
            {
                // Matching relies on StyleKey equality as List.Contains applies it; nodes with
                // other styles keep them.
                if (node.Style != null && removedStyleIds.Contains(node.Style))
                {
                    node.Style = StyleKey.Default();
                }
            }

            foreach (var node in dialog.Dialog_DataSet.View.Result)
            {
                var iterator = new DialogGridTreeResultIterator(node, assignDefaultStyle);
                iterator.Iterate();
            }
        }

        /// <summary>
        /// Obtains the styles defined in the addin current selections
        /// </summary>
        /// <returns></returns>
        private List<StyleKey> getActiveAddinStyles()
        {
            var dialog = _explorerGetter?.Invoke();
            if (dialog?.Dialog_DataSet?.View?.Result == null) return [];

            HashSet<StyleKey> usedStyles = [];

            void collectStyles(DialogGridTreeResult node)
            {
                // Default styles are skipped, so only add-in specific styles can trigger the
                // removal handling; the HashSet drops repeats.
                if (node.Style != null && !node.Style.isDefault())
                {
                    usedStyles.Add(node.Style);
                }
            }

            foreach (var node in dialog.Dialog_DataSet.View.Result)
            {
                var iterator = new DialogGridTreeResultIterator(node, collectStyles);
                iterator.Iterate();
            }

            return [.. usedStyles];
        }

        [Flags]
        enum StyleChangeType
        {
            None = 0,
            StylesAdded = 1,
            StylesRemoved = 2,
            StylesModified = 3,
        }

        /// <summary>
        /// Only the removed case produces a dialog, and TaskDialog.Show blocks until the user
        /// closes it.
        /// </summary>
        private void displayWarnings(StyleChangeType changeType)
        {
            if (changeType.HasFlag(StyleChangeType.StylesRemoved))
            {
                TaskDialog.Show("Warning", $"Some styles actively used by Results Explorer were removed.");
            }
        }
        #endregion

        #region IUpdater implementation
        public string GetAdditionalInformation()
        {
            return "Results Explorer Analysis StyleColumn Updater updater";
        }

        public ChangePriority GetChangePriority()
        {
            // Revit orders updater execution by this priority group.
            return ChangePriority.FloorsRoofsStructuralWalls;
        }

        public UpdaterId GetUpdaterId()
        {
            return _updaterId;
        }

        public string GetUpdaterName()
        {
            return "Results Explorer Analysis StyleColumn Updater updater";
        }
        #endregion
    }
}
