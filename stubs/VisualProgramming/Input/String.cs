// Stand-in for the visual-programming host's node types: String (text input of the .NET kind).
using System.Collections.Generic;
using Dynamo.Graph.Nodes;

namespace CoreNodeModels.Input
{
    public class String : NodeModel
    {
        public string Value { get; set; } = "";

        public override bool IsInputNode => true;

        protected internal override object Evaluate(IList<object> inputs) => Value;
    }
}
