/*
 * Holds a value with a parent link and an ordered child list. Both AddChild forms set the child's
 * Parent to this node before appending it.
 */
using System.Collections.Generic;

namespace Autodesk.CoordinationModelDB.ForgeUtils
{
    /// <summary>
    /// A node of a tree of data, with its children in order.
    /// </summary>
    public class TreeNode<T>
    {
        public TreeNode(T data)
        {
            Data = data;
        }

        public T Data { get; set; }
        public TreeNode<T> Parent { get; private set; }
        public List<TreeNode<T>> Children { get; } = new List<TreeNode<T>>();

        /// <summary>
        /// Returns the new node so callers can keep adding beneath it, as the object-tree loader
        /// does recursively.
        /// </summary>
        public TreeNode<T> AddChild(T data)
        {
            var child = new TreeNode<T>(data) { Parent = this };
            Children.Add(child);
            return child;
        }

        public void AddChild(TreeNode<T> child)
        {
            child.Parent = this;
            Children.Add(child);
        }
    }
}
