/*
 * Turns a list of changes into the trees the review pane shows. Changes are indexed by external
 * id. Each object tree is then copied node by node through Present and CopyChanged, and only
 * branches leading to a changed object are kept. MergeChangedObjectsTreeLists then joins tree
 * lists built separately, matching roots by name and children by name plus change id, and
 * recursing where they match.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.CoordinationModelDB.ForgeUtils;
using LightboxCore.Model;

namespace Autodesk.LightboxUI.ChangesReview
{
    /// <summary>
    /// Builds the changed-objects trees of the review pane from the changes and the model view's
    /// object tree.
    /// </summary>
    internal static class ChangesPresentationHelper
    {
        /// <summary>The name the page shows for a change type.</summary>
        public static string GetChangeType(ChangeTypeEnum changeType)
        {
            switch (changeType)
            {
                case ChangeTypeEnum.Added: return "added";
                case ChangeTypeEnum.Deleted: return "deleted";
                case ChangeTypeEnum.Modified: return "modified";
                // Any other value, including an unchanged type, falls through to "unchanged".
                default: return "unchanged";
            }
        }

        /// <summary>
        /// The object tree pruned to the branches that hold changed objects, each changed object
        /// carrying its change. Without an object tree every change is a root of its own.
        /// </summary>
        public static List<Tree<ChangeInfoPresentation>> BuildChangedObjectsHierarchyList(List<ChangeInfo> changes, List<Tree<ModelViewObjectData>> objectTrees)
        {
            // Null changes and changes without an external id are dropped. If two changes share an
            // id, the later one overwrites the earlier.
            var byExternalId = new Dictionary<string, ChangeInfo>();
            foreach (ChangeInfo change in changes.Where(c => c?.ExternalId != null))
                byExternalId[change.ExternalId] = change;
            var result = new List<Tree<ChangeInfoPresentation>>();
            // With no object trees, the result is a flat list named by external id. An empty but
            // non-null list gives an empty result instead.
            if (objectTrees == null)
            {
                foreach (ChangeInfo change in byExternalId.Values)
                    result.Add(new Tree<ChangeInfoPresentation>(new ChangeInfoPresentation { ObjectName = change.ExternalId, Change = change }));
                return result;
            }
            foreach (Tree<ModelViewObjectData> objectTree in objectTrees)
            {
                var root = new Tree<ChangeInfoPresentation>(Present(objectTree.Data, byExternalId));
                // CopyChanged runs first, so the children are filled in before deciding. The root
                // is kept when any descendant is kept or when the root itself has a change.
                if (CopyChanged(objectTree, root, byExternalId) || root.Data.Change != null)
                    result.Add(root);
            }
            return result;
        }

        /// <summary>Adds the trees of <paramref name="more"/> whose root is not in <paramref name="into"/> yet; equal roots merge their children.</summary>
        public static void MergeChangedObjectsTreeLists(List<Tree<ChangeInfoPresentation>> into, List<Tree<ChangeInfoPresentation>> more)
        {
            foreach (Tree<ChangeInfoPresentation> tree in more)
            {
                // Roots match by ObjectName only, and the first match wins. Two roots whose data
                // is null also match each other.
                Tree<ChangeInfoPresentation> same = into.FirstOrDefault(t => t.Data?.ObjectName == tree.Data?.ObjectName);
                // The tree itself is added, not a copy. Later merges into this root also change
                // the tree held in `more`.
                if (same == null)
                    into.Add(tree);
                else
                    MergeChildren(same, tree);
            }
        }

        private static void MergeChildren(TreeNode<ChangeInfoPresentation> into, TreeNode<ChangeInfoPresentation> more)
        {
            foreach (TreeNode<ChangeInfoPresentation> child in more.Children)
            {
                // Children must agree on both name and change external id. Two grouping nodes with
                // the same name, both with no change, therefore merge.
                TreeNode<ChangeInfoPresentation> same = into.Children.FirstOrDefault(c => c.Data?.ObjectName == child.Data?.ObjectName && c.Data?.Change?.ExternalId == child.Data?.Change?.ExternalId);
                if (same == null)
                    into.AddChild(child);
                else
                    MergeChildren(same, child);
            }
        }

        /// <summary>
        /// A missing name becomes an empty string. A missing external id, or one with no change,
        /// leaves Change null, which makes this a grouping node.
        /// </summary>
        private static ChangeInfoPresentation Present(ModelViewObjectData data, Dictionary<string, ChangeInfo> changes)
        {
            ChangeInfo change = null;
            if (data?.ExternalId != null)
                changes.TryGetValue(data.ExternalId, out change);
            return new ChangeInfoPresentation { ObjectName = data?.Name ?? string.Empty, Change = change };
        }

        /// <summary>
        /// Recurses depth first, and a child is attached only after its own subtree is copied.
        /// Example: in A &gt; B &gt; C where only C changed, C is attached to B, B returns true and
        /// is attached to A, and the result is true.
        /// </summary>
        private static bool CopyChanged(TreeNode<ModelViewObjectData> source, TreeNode<ChangeInfoPresentation> target, Dictionary<string, ChangeInfo> changes)
        {
            bool any = false;
            foreach (TreeNode<ModelViewObjectData> child in source.Children)
            {
                var node = new TreeNode<ChangeInfoPresentation>(Present(child.Data, changes));
                if (CopyChanged(child, node, changes) || node.Data.Change != null)
                {
                    target.AddChild(node);
                    any = true;
                }
            }
            // True when at least one child was attached; the caller uses this to decide whether to
            // keep the target.
            return any;
        }
    }
}
