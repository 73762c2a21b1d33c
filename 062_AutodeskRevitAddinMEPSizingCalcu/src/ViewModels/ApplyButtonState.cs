/*
 * Holds whether the apply command can run and the hint shown with it, raising change notifications
 * through BaseViewModel. Callers push the selection count and chosen row into Update, which sets
 * both.
 */
using Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels;
using System.Windows.Input;

using Autodesk.Revit.Addin.MEPSizingCalculator.Models;
using Autodesk.Revit.Addin.MEPSizingCalculator.Properties;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels;

public sealed class ApplyButtonState : BaseViewModel
{
    private bool   _couldApply;
    private string _hintText;


    public ApplyButtonState(ICommand command)
    {
        Command   = command;
        _hintText = Resource.Hint_ApplyDefault;
    }

    public ICommand Command { get; }

    public bool CouldApply
    {
        get => _couldApply;
        private set => SetProperty(ref _couldApply, value);
    }

    public string HintText
    {
        get => _hintText;
        private set => SetProperty(ref _hintText, value);
    }


    public void Update(int selectionCount, SizeRow? selectedRow)
    {
        // Applying needs both at least one selected element and a chosen row; the hint depends on
        // the count alone, e.g. three elements give the multiple-items hint formatted with 3 even
        // with no row chosen.
        CouldApply = selectionCount > 0 && selectedRow is not null;
        HintText   = selectionCount switch
        {
            0 => Resource.Hint_ApplyDefault,
            1 => Resource.Hint_ApplyOne,
            var n => string.Format(Resource.Hint_ApplyMultiple, n),
        };
    }
}
