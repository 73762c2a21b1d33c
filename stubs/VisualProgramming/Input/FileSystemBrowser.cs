// Stand-in for the visual-programming host's node types: FileSystemBrowser.
using System.Collections.Generic;
using Dynamo.Graph.Nodes;

namespace CoreNodeModels.Input
{
    public class FileSystemBrowser : NodeModel
    {
        public string Value { get; set; } = "";

        public override bool IsInputNode => true;

        protected internal override object Evaluate(IList<object> inputs) => Value;
    }
}
