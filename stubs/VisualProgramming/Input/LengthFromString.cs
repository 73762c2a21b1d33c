// Stand-in for the visual-programming host's node types: LengthFromString.
using System.Collections.Generic;
using Dynamo.Graph.Nodes;

namespace UnitsUI
{
    public class LengthFromString : NodeModel
    {
        public Length Measure { get; } = new Length();

        public override bool IsInputNode => true;

        protected internal override object Evaluate(IList<object> inputs) => Measure.UnitValue;
    }
}
