// Stand-in for the CAD platform's data-model API: drawing file versions.
namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum DwgVersion
    {
        Current,
        Newest,
        AC,
        AC1032
    }
}
