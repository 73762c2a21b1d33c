// The steel-detailing host's stand-in: the joint's parameter store a .NET rule saves to and loads from (values by name, and a version).
using System.Collections.Generic;
using Autodesk.AdvanceSteel.ConstructionTypes;

namespace SteelHost
{
    public class RuleFiler : IFiler
    {
        public int Version { get; private set; }

        /// <summary>The saved values in the order written.</summary>
        public List<KeyValuePair<string, object>> Items { get; } = new List<KeyValuePair<string, object>>();

        public void WriteVersion(int version) => Version = version;

        public int ReadVersion() => Version;

        public void WriteItem(object value, string name)
        {
            Items.RemoveAll(i => i.Key == name);
            Items.Add(new KeyValuePair<string, object>(name, value));
        }

        /// <summary>A name never saved reads as null, as from the host's store.</summary>
        public object ReadItem(string name)
        {
            foreach (KeyValuePair<string, object> item in Items)
                if (item.Key == name) return item.Value;
            return null;
        }
    }
}
