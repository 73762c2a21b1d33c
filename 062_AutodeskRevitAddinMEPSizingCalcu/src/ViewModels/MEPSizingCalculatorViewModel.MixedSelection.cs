/*
 * Checks each new selection and keeps the warning text, the apply hint and CouldApply in step.
 * ValidateSelection rejects a selection that mixes pipes and ducts, has pipes while pipe sizing is
 * off, or has more than one profile class. A rejected selection goes through SetIncompatible. The
 * warning setter then raises the derived flags and recomputes CouldApply.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Addin.MEPSizingCalculator.Properties;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels
{
    public partial class MEPSizingCalculatorViewModel
    {
        public string ApplyHintText { get; private set => SetProperty(ref field, value); } = "";
        public string MixedSelectionWarningText { get; private set {
                if (!SetProperty(ref field, value)) return;
                OnPropertyChanged(nameof(HasIncompatibleSelection));
                OnPropertyChanged(nameof(MixedSelectionWarningVisibility));
                // CouldApply depends on HasIncompatibleSelection, so it must be recomputed
                // whenever the warning changes.
                CouldApplyUpdate();
            } } = "";

        public bool HasIncompatibleSelection => MixedSelectionWarningText.Length > 0;
        public bool MixedSelectionWarningVisibility => MixedSelectionWarningText.Length > 0;

        private void CouldApplyUpdate()
        {
            // Apply needs a non-empty selection, a chosen size row and no warning.
            CouldApply = Selection.Count > 0 && SelectedSizeRow != null && !HasIncompatibleSelection;

            // Zero uses the default hint, one the single-element hint, and larger counts are
            // formatted into the multiple hint, e.g. 3 elements.
            ApplyHintText = Selection.Count switch
            {
                0 => Resource.Hint_ApplyDefault,
                1 => Resource.Hint_ApplyOne,
                _ => string.Format(Resource.Hint_ApplyMultiple, Selection.Count),
            };
        }

        // Sets the ViewModel to an incompatible state: warning shown, nothing selectable or applicable.
        private void SetIncompatible(string warning)
        {
            MixedSelectionWarningText = warning;
            SelectedSizeRow = null;
            // Assigning Selection runs CouldApplyUpdate again, so the hint falls back to the
            // zero-selection text.
            Selection = [];
        }

        // Validates the selection and sets MixedSelectionWarningText when issues are detected.
        private List<ISizableElement>? ValidateSelection(List<ISizableElement> elements)
        {
            bool hasPipe = elements.Any(e => e.IsPipe);
            bool hasDuct = elements.Any(e => !e.IsPipe);

            if (hasPipe && hasDuct)
            {
                SetIncompatible(Resource.Warning_MixedPipesAndDucts);
                return null;
            }

            if (hasPipe && !Application.IsDebugModeSet("EnablePipeSizing"))
            {
                SetIncompatible(Resource.Warning_PipesSelected);
                return null;
            }

            // Mixed duct shape warning
            var shapes = elements.Select(e => e.Shape.GetType()).Distinct().Count();
            // Only runtime profile classes are compared, so a round duct with a rectangular one
            // fails, but rectangular ducts of different sizes pass.
            if (shapes > 1)
            {
                SetIncompatible(Resource.Warning_MixedShapes);
                return null;
            }

            // An empty string marks the selection as compatible and re-enables the Apply check.
            MixedSelectionWarningText = "";
            return elements;
        }
    }
}
