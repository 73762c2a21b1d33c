// Stand-in for the steel host's managed API: the outcome of a user-interface request (0 success; the older and newer names of each outcome share its value).
namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public enum eUIErrorCodes
    {
        UI_ERROR_NONE = 0,
        UI_ERROR_ABORT = 1,
        UI_ERROR_UNKNOWN = 2,
        UI_ERROR_NO_OBJECTS_FOUND = 3,
        eFiltersMismatched = 4,
        eUIRetCancel = 1,
        eUIRetError = 2,
        eUIRetNone = 3
    }
}
