using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace OrderData.Utils
{
    /// <summary>
    /// A building footprint read from contextual data: its feature id and its profile loops.
    /// </summary>
    public class FormaBuilding
    {
        private readonly string m_id;
        private IList<CurveLoop> m_profiles;

        public FormaBuilding(string id, IList<CurveLoop> profiles)
        {
            m_id = id;
            m_profiles = profiles;
        }

        public string GetId() => m_id;

        public IList<CurveLoop> GetProfiles() => m_profiles;

        public void SetProfiles(IList<CurveLoop> profiles) => m_profiles = profiles;
    }
}
