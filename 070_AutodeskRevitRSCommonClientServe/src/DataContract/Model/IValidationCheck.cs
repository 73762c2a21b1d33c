/*
 * Single-method contract that lets a type report whether its state is valid.
 */
namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model {
    public interface IValidationCheck {
        bool isValid();
    }
}
