// Stand-in for the steel host's modelling API: the joint an element was created by.
namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public class UserAutoConstructionObject : AutoConstructionObject
    {
        /// <summary>The outcome of the joint's design calculation.</summary>
        public enum NodeStatus
        {
            NoIntact,
            Failed,
            Warning,
            OK
        }

        /// <summary>Set when the joint runs again once a driver's features change.</summary>
        public bool UpdateWhenDriverFeatChanged { get; set; }

        private readonly System.Collections.Generic.Dictionary<string, object> m_parameters = new System.Collections.Generic.Dictionary<string, object>();

        /// <summary>The joint's parameters, saved to a filer.</summary>
        public IFiler Save()
        {
            var filer = new ParameterFiler();
            foreach (var pair in m_parameters) filer.WriteItem(pair.Value, pair.Key);
            return filer;
        }

        /// <summary>Takes the parameters a filer holds.</summary>
        public void Load(IFiler filer)
        {
            if (filer is ParameterFiler stored)
                foreach (var pair in stored.Items) m_parameters[pair.Key] = pair.Value;
        }

        /// <summary>Runs the joint again (its parts are not rebuilt here).</summary>
        public void Update()
        {
        }

        private sealed class ParameterFiler : IFiler
        {
            public readonly System.Collections.Generic.Dictionary<string, object> Items = new System.Collections.Generic.Dictionary<string, object>();
            private int m_version;

            public void WriteVersion(int version) => m_version = version;

            public int ReadVersion() => m_version;

            public void WriteItem(object value, string name) => Items[name] = value;

            public object ReadItem(string name) => Items.TryGetValue(name, out object value) ? value : null;
        }
    }
}
