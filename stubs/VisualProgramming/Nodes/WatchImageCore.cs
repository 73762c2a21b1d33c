// Stand-in for the visual-programming host's node types: WatchImageCore.
using System.Collections.Generic;
using Dynamo.Graph.Nodes;

namespace CoreNodeModels
{
    public class WatchImageCore : NodeModel
    {
        public override bool IsOutputNode => true;

        protected internal override object Evaluate(IList<object> inputs) => inputs[0];
    }
}
