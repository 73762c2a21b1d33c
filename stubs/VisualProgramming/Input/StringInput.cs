// Stand-in for the visual-programming host's node types: StringInput.
using System.Collections.Generic;
using System.Text.Json;
using Dynamo.Graph.Nodes;

namespace CoreNodeModels.Input
{
    public class StringInput : NodeModel
    {
        public string Value { get; set; } = "";

        public override bool IsInputNode => true;

        protected internal override void Load(JsonElement node) => Value = node.GetProperty("InputValue").GetString();

        protected internal override object Evaluate(IList<object> inputs) => Value;
    }
}
