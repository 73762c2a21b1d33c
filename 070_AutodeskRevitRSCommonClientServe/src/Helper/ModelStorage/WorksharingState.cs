/*
 * Worksharing states valued 0 to 3 by position, with WS_MAX equal to 4.
 */
namespace Autodesk.Revit.RS.Common.ClientServer.Helper.ModelStorage {
    public enum WorksharingState {
        WS_Central,
        WS_Local,
        WS_InProgress,
        WS_CreatedLocal,
        WS_MAX,
    }
}
