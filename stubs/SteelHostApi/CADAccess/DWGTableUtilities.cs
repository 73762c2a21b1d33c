// Stand-in for the steel host's CAD access API: drawing table queries.
namespace Autodesk.AdvanceSteel.CADAccess
{
    public static class DWGTableUtilities
    {
        /// <summary>The stand-in opens models only, so the active layout is the model.</summary>
        public static bool isActiveLayoutModel() => true;
    }
}
