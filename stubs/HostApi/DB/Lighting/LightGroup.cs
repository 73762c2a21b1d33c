// Stand-in for the CAD host's data-model API: LightGroup, a named set of lights switched together.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Lighting
{
    public class LightGroup : APIObject
    {
        private readonly List<ElementId> m_lights = new List<ElementId>();

        public LightGroup(ElementId id, string name)
        {
            Id = id;
            Name = name;
        }

        public ElementId Id { get; }

        public string Name { get; }

        public IList<ElementId> GetLights() => new List<ElementId>(m_lights);

        public void AddLight(ElementId lightId) => m_lights.Add(lightId);
    }
}
