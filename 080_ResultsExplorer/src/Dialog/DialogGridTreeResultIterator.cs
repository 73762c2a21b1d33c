/*
 * Visits a result tree in depth-first pre-order. The action given to the constructor runs on each
 * node before its children, starting at the root passed in.
 */
using System;

namespace ResultsExplorer.Dialog
{
    public class DialogGridTreeResultIterator
    {
        private readonly DialogGridTreeResult _results;
        private readonly Action<DialogGridTreeResult> _nodeProcessor;

        public DialogGridTreeResultIterator(DialogGridTreeResult results, Action<DialogGridTreeResult> nodeProcessor)
        {
            _results = results;
            _nodeProcessor = nodeProcessor;
        }

        public void Iterate()
        {
            IterateNode(_results);
        }

        /// <summary>
        /// Children are visited in list order; a null Children list ends that branch.
        /// </summary>
        private void IterateNode(DialogGridTreeResult node)
        {
            _nodeProcessor(node);

            if (node.Children != null)
            {
                foreach (var item in node.Children)
                {
                    IterateNode(item);
                }
            }
        }
    }
}
