// Stand-in for the visual-programming host's node types: DoubleInput (number input).
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using Dynamo.Graph.Nodes;

namespace CoreNodeModels.Input
{
    public class DoubleInput : NodeModel
    {
        public string Value { get; set; } = "0";

        public override bool IsInputNode => true;

        protected internal override void Load(JsonElement node)
        {
            var value = node.GetProperty("InputValue");
            Value = value.ValueKind == JsonValueKind.Number ? value.GetDouble().ToString(CultureInfo.InvariantCulture) : value.GetString();
        }

        protected internal override object Evaluate(IList<object> inputs) => double.Parse(Value, CultureInfo.InvariantCulture);
    }
}
