// Stand-in for the visual-programming host's node types: SliderBase.
using System;
using System.Collections.Generic;
using Dynamo.Graph.Nodes;

namespace CoreNodeModels.Input
{
    public abstract class SliderBase<T> : NodeModel where T : IComparable<T>
    {
        public T Value { get; set; }

        public T Min { get; set; }

        public T Max { get; set; }

        public T Step { get; set; }

        public override bool IsInputNode => true;

        protected internal override object Evaluate(IList<object> inputs) => Value;
    }
}
