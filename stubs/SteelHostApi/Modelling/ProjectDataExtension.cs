// Stand-in for the steel host's managed API: named readers of the project data.
namespace Autodesk.AdvanceSteel.Modelling
{
    public static class ProjectDataExtension
    {
        public static string GetProjectName(this ProjectData data) => data.GetData(ProjectData.eID.PROJECT_NAME);

        public static string GetProjectNumber(this ProjectData data) => data.GetData(ProjectData.eID.PROJECT_NUMBER);
    }
}
