// Stands in for the association engine library: Projects, a data-management answer (JSON:API shape).
using System.Collections.Generic;

namespace LightboxCore.DM
{
    public class Projects
    {
        public List<ProjectData> Data { get; set; }
    }
}
