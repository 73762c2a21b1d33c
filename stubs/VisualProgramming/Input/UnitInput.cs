// Stand-in for the visual-programming host's node types: UnitInput.
using System.Collections.Generic;
using Dynamo.Graph.Nodes;

namespace UnitsUI
{
    public class UnitInput : NodeModel
    {
        public string Value { get; set; }

        public override bool IsInputNode => true;

        protected internal override object Evaluate(IList<object> inputs) => Value;
    }
}
