namespace Autodesk.CoordinationModelDB.ForgeUtils
{
    /// <summary>
    /// The root node of a tree.
    /// </summary>
    public class Tree<T> : TreeNode<T>
    {
        public Tree(T data) : base(data)
        {
        }

        /// <summary>The tree's root node (the tree itself).</summary>
        public TreeNode<T> Root => this;
    }
}
