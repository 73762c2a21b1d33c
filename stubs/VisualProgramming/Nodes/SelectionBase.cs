// Stand-in for the visual-programming host's node types: SelectionBase.
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Dynamo.Graph;
using Dynamo.Graph.Nodes;

namespace CoreNodeModels
{
    public abstract class SelectionBase<TSelection, TResult> : NodeModel
    {
        public IEnumerable<TSelection> Selection { get; private set; } = new List<TSelection>();

        public string Text => Selection.Any() ? string.Join(", ", Selection) : "Nothing selected.";

        public override bool IsInputNode => true;

        public void Select(object parameters)
        {
            Selection = parameters is IEnumerable<TSelection> many ? many.ToList() : new List<TSelection> { (TSelection)parameters };
        }

        protected internal override object Evaluate(IList<object> inputs) => Selection.ToList();

        protected override void SerializeCore(XmlElement element, SaveContext context)
        {
            foreach (var item in Selection)
            {
                var instance = element.OwnerDocument.CreateElement("instance");
                instance.SetAttribute("id", item.ToString());
                element.AppendChild(instance);
            }
        }
    }
}
