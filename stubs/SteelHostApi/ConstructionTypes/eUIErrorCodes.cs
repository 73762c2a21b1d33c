// Stand-in for the steel host's managed API: the outcome of a user-interface request.
namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public enum eUIErrorCodes
    {
        UI_ERROR_NONE = 0,
        UI_ERROR_ABORT = 1,
        UI_ERROR_UNKNOWN = 2,
        UI_ERROR_NO_OBJECTS_FOUND = 3,
        eFiltersMismatched = 4,
        eUIRetNone = 0,
        eUIRetCancel = 1,
        eUIRetError = 2
    }
}
