/*
 * Base for sizing panels whose Apply state starts with a command that does nothing.
 */
using Autodesk.Weave.Wpf.Commands;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels.SizingPanels;

public abstract class SizingPanel : BaseViewModel
{
    public ApplyButtonState Apply { get; protected set; }
        = new(new RelayCommand<object>(_ => { }));
}
