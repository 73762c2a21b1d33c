// Stand-in for the steel host's managed API: gives the current drawing's project data.
namespace Autodesk.AdvanceSteel.Modelling
{
    public static class ProjectDataManager
    {
        private static readonly ProjectData s_data = new ProjectData();

        public static ProjectData GetProjectData() => s_data;
    }
}
