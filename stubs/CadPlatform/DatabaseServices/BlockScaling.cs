// Stand-in for the CAD platform's data-model API: how a block may be scaled.
namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum BlockScaling
    {
        Any,
        Uniform
    }
}
