// Stand-in for the visual-programming host's node types: DSDropDownBase.
using System.Collections.Generic;
using Dynamo.Graph.Nodes;

namespace CoreNodeModels
{
    public abstract class DSDropDownBase : NodeModel
    {
        public List<DynamoDropDownItem> Items { get; } = new List<DynamoDropDownItem>();

        public int SelectedIndex { get; set; } = -1;

        public override bool IsInputNode => true;

        protected internal override object Evaluate(IList<object> inputs) => SelectedIndex < 0 ? null : Items[SelectedIndex].Item;
    }
}
