// Stand-in for the CAD host's data-model API: Creation.Application, the factory of application-level objects.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Creation
{
    public class Application
    {
        public ProjectPosition NewProjectPosition(double eastWest, double northSouth, double elevation, double angle) =>
            new ProjectPosition(eastWest, northSouth, elevation, angle);
    }
}
