// Stand-in for the steel host's managed API: the project data of the current drawing (name, number, ...), by id.
using System.Collections.Generic;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class ProjectData
    {
        public enum eID
        {
            PROJECT_NAME,
            PROJECT_NUMBER,
            specifier,
            DESIGNATION,
            NAME = PROJECT_NAME,
            kProjectNumber = PROJECT_NUMBER
        }

        private readonly Dictionary<eID, string> m_data = new Dictionary<eID, string>();

        public string GetData(eID id) => m_data.TryGetValue(id, out string value) ? value : "";

        public void SetData(eID id, string value) => m_data[id] = value;

        /// <summary>The id of the project the drawing belongs to.</summary>
        public string GetProjectId() => m_projectId;

        public void SetProjectId(string id) => m_projectId = id;

        private string m_projectId = "";
    }
}
