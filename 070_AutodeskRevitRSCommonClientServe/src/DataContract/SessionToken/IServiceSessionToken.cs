/*
 * Contract for types that expose a settable ServiceSessionToken.
 */
namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.SessionToken {
    public interface IServiceSessionToken {
        ServiceSessionToken SessionToken { get; set; }
    }
}
