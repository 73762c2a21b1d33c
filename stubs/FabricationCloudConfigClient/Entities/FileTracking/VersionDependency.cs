// Stand-in for the fabrication cloud entities library: VersionDependency, an object a versioned change depends on.
namespace Autodesk.Fabrication.Common.Entities.FileTracking
{
    public class VersionDependency
    {
        public string Group { get; set; }
        public string Name { get; set; }
    }
}
