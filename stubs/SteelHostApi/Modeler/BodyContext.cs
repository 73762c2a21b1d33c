// Stand-in for the steel host's modeler: the level of detail a body is built at.
namespace Autodesk.AdvanceSteel.Modeler
{
    public static class BodyContext
    {
        public enum eBodyContext
        {
            kNormal,
            kDetailed,
            kMaxDetailed,
            kUnNotched,
            kModelContext,
            kFirstTimeDisplayed,
            kMediumScript,
            kInternalGeniusModelerMedium,
            kInternalGeniusModelerFine,
            Modeling
        }
    }
}
