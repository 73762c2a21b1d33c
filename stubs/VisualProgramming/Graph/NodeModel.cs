// Stand-in for the visual-programming host's node types: NodeModel.
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Xml;
using ProtoCore.Mirror;

namespace Dynamo.Graph.Nodes
{
    public abstract class NodeModel
    {
        public Guid GUID { get; set; } = Guid.NewGuid();

        public string Name { get; set; }

        public virtual bool IsInputNode => false;

        public bool IsSetAsInput { get; set; }

        public virtual bool IsOutputNode => false;

        public bool IsSetAsOutput { get; set; }

        public ElementState State { get; set; } = ElementState.Active;

        public List<Info> NodeInfos { get; } = new List<Info>();

        /// <summary>The value of the last evaluation; null before a run or after a failure.</summary>
        public MirrorData CachedValue { get; set; }

        /// <summary>Reads this node type's own fields of its entry in a graph file.</summary>
        protected internal virtual void Load(JsonElement node)
        {
        }

        /// <summary>Computes the node's value from the values at its input ports.</summary>
        protected internal abstract object Evaluate(IList<object> inputs);

        /// <summary>The value at an output port.</summary>
        protected internal virtual object OutputValue(int port) => CachedValue?.Data;

        public XmlElement Serialize(XmlDocument xmlDoc, SaveContext context)
        {
            var element = xmlDoc.CreateElement(GetType().Name);
            element.SetAttribute("guid", GUID.ToString());
            element.SetAttribute("nickname", Name);
            SerializeCore(element, context);
            return element;
        }

        protected virtual void SerializeCore(XmlElement element, SaveContext context)
        {
        }
    }
}
