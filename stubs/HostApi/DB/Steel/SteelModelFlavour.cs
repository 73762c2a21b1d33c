// Stand-in for the CAD host's steel API: which part of a steel model is loaded (its shared part only, or also the local one).
namespace Autodesk.Revit.DB.Steel
{
    public enum SteelModelFlavour
    {
        SHARED_ONLY,
        SHARED_AND_LOCAL
    }
}
