/*
 * Plain enum, valued 0 to 2, for how much a relinquish covers.
 */
namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model {
    public enum RelinquishOperationOption {
        None,
        All,
        Partial,
    }
}
