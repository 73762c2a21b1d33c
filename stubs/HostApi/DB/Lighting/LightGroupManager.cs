// Stand-in for the CAD host's data-model API: LightGroupManager, a document's light groups and each view's switches and dimmers.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.DB.Lighting
{
    public class LightGroupManager : APIObject
    {
        private static readonly ConditionalWeakTable<Document, LightGroupManager> s_managers = new ConditionalWeakTable<Document, LightGroupManager>();
        private readonly List<LightGroup> m_groups = new List<LightGroup>();
        private readonly Dictionary<(long, long), bool> m_lightOn = new Dictionary<(long, long), bool>();
        private readonly Dictionary<(long, long), double> m_dimmers = new Dictionary<(long, long), double>();
        private readonly Dictionary<(long, long), bool> m_groupOn = new Dictionary<(long, long), bool>();

        public static LightGroupManager GetLightGroupManager(Document document) => s_managers.GetValue(document, d => new LightGroupManager());

        public IList<LightGroup> GetGroups() => new List<LightGroup>(m_groups);

        public LightGroup CreateGroup(string name)
        {
            // Group ids here count from one within each manager, so they can equal other elements'
            // ids; the host gives each group its own document element id.
            var group = new LightGroup(new ElementId(m_groups.Count + 1), name);
            m_groups.Add(group);
            return group;
        }

        public bool IsLightOn(ElementId viewId, ElementId lightId) => !m_lightOn.TryGetValue((viewId.Value, lightId.Value), out bool on) || on;

        public void SetLight(ElementId viewId, ElementId lightId, bool turnOn) => m_lightOn[(viewId.Value, lightId.Value)] = turnOn;

        public double GetLightDimmer(ElementId viewId, ElementId lightId) => m_dimmers.TryGetValue((viewId.Value, lightId.Value), out double d) ? d : 1.0;

        public void SetLightDimmer(ElementId viewId, ElementId lightId, double dimmingValue) => m_dimmers[(viewId.Value, lightId.Value)] = dimmingValue;

        public bool IsLightGroupOn(ElementId viewId, ElementId groupId) => !m_groupOn.TryGetValue((viewId.Value, groupId.Value), out bool on) || on;

        public void SetLightGroup(ElementId viewId, ElementId groupId, bool turnOn) => m_groupOn[(viewId.Value, groupId.Value)] = turnOn;
    }
}
