// Stand-in for the visual-programming host's node types: Watch.
using System.Collections.Generic;
using Dynamo.Graph.Nodes;

namespace CoreNodeModels
{
    public class Watch : NodeModel
    {
        public override bool IsOutputNode => true;

        protected internal override object Evaluate(IList<object> inputs) => inputs[0];
    }
}
