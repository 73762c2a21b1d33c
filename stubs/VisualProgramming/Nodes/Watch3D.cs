// Stand-in for the visual-programming host's node types: Watch3D.
using System.Collections.Generic;
using Dynamo.Graph.Nodes;

namespace Watch3DNodeModels
{
    public class Watch3D : NodeModel
    {
        public Watch3DCamera Camera { get; } = new Watch3DCamera();

        public override bool IsOutputNode => true;

        protected internal override object Evaluate(IList<object> inputs) => inputs[0];
    }
}
