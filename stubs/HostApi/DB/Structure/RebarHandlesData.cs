// Stand-in for the CAD host's data-model API: RebarHandlesData, the custom handles a rebar server gives a set.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Structure
{
    public class RebarHandlesData : APIObject
    {
        private readonly Rebar m_rebar;

        public RebarHandlesData(Rebar rebar = null) => m_rebar = rebar;

        internal int StartHandle { get; private set; } = -1;

        internal int EndHandle { get; private set; } = -1;

        public Rebar GetRebarElement() => m_rebar;

        /// <summary>The custom handle that stands for the bars' start (a handle the set's constraints may hold like a bar end).</summary>
        public void SetStartHandle(int tag) => StartHandle = tag;

        public void SetEndHandle(int tag) => EndHandle = tag;

        internal readonly List<int> Tags = new List<int>();

        /// <summary>Each handle's behaviour as its server gave it (what it may be constrained to, how it drags).</summary>
        internal readonly Dictionary<int, object> Behaviors = new Dictionary<int, object>();

        /// <summary>Adds the custom handle; given again with a behaviour, the handle takes that behaviour.</summary>
        public void AddCustomHandle(int tag, object behavior = null)
        {
            if (!Tags.Contains(tag)) Tags.Add(tag);
            if (behavior != null || !Behaviors.ContainsKey(tag)) Behaviors[tag] = behavior;
        }
    }
}
