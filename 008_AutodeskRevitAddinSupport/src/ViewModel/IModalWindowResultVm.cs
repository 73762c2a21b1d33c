/*
 * Declares a nullable DialogResult that a view model sets to report how a modal window ends.
 */
namespace Autodesk.Revit.Addin.Support.ViewModel
{
    public interface IModalWindowResultVm
    {
        bool? DialogResult { get; set; }
    }
}
