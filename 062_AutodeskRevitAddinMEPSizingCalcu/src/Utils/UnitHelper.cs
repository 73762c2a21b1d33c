/*
 * Binds a TextBox's Text to a multi-binding of a value, its unit spec and the current unit
 * settings. The converter therefore formats and parses with the unit in effect and refreshes when
 * Units changes. Only the value binding uses the chosen mode; the other two are one-way inputs.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Autodesk.Revit.Addin.MEPSizingCalculator.Converters;
using Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext.ElementViews;
using Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Utils;

public static class UnitHelper
{
    public static void BindUnitValue(
        TextBox textBox,
        string valuePath,
        string unitPath,
        UnitSettingsView unitSettingsView,
        IMultiValueConverter? converter = null,
        BindingMode bindingMode = BindingMode.TwoWay)
    {
        converter ??= new UnitConverterLive();

        var binding = new MultiBinding
        {
            Converter   = converter,
            Mode        = bindingMode,
            NotifyOnValidationError = true
        };

        // Order matters: the converter gets value, unit spec and Units in that position. On
        // write-back, only the first binding is two-way, so only the value is updated.
        binding.Bindings.Add(new Binding(valuePath) { Mode = bindingMode });

        binding.Bindings.Add(new Binding(unitPath) { Mode = BindingMode.OneWay });

        binding.Bindings.Add(new Binding(nameof(UnitSettingsView.Units))
        {
            Source = unitSettingsView,
            Mode   = BindingMode.OneWay
        });

        // A converter that is also a ValidationRule checks the typed text before it is written
        // back.
        if (converter is ValidationRule validationRule)
        {
            binding.ValidationRules.Add(validationRule);
        }

        textBox.SetBinding(TextBox.TextProperty, binding);
    }
}
