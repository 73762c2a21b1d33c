// Stand-in for the visual-programming host's node types: BoolSelector.
using System.Collections.Generic;
using System.Text.Json;
using Dynamo.Graph.Nodes;

namespace CoreNodeModels.Input
{
    public class BoolSelector : NodeModel
    {
        public bool Value { get; set; }

        public override bool IsInputNode => true;

        protected internal override void Load(JsonElement node) => Value = node.GetProperty("InputValue").GetBoolean();

        protected internal override object Evaluate(IList<object> inputs) => Value;
    }
}
