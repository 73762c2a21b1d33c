/*
 * Creates WPF controls bound two-way to an ElementWrapper's typed indexers, and collects elements
 * from a Revit document for choice lists. Each control is named after its parameter and bound with
 * the path "[NAME]" to the sub-wrapper matching the parameter's storage type. User edits therefore
 * flow through the wrapper's setters, which write inside its open transaction.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Binding = System.Windows.Data.Binding;

namespace EnergyAnalysis.Dialogs.EnergySettings.Util;

public static class Util
{
    public static TextBox CreateTextBoxForParam<T>(ElementWrapper<T> elemWrapper, BuiltInParameter builtIn) where T : Element
    {
        var textBox = new TextBox
        {
            Name = $"{builtIn}",
            HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
        };

        
        // The converter is built from the parameter's definition, cast to InternalDefinition, so
        // it has the document and parameter it converts values for.
        var converter =
            new BuiltInParamConverter(elemWrapper.Element.Document,
                (InternalDefinition)elemWrapper.Element.get_Parameter(builtIn).Definition);

        var binding = new Binding($"[{Enum.GetName(builtIn)}]")
        {
            Source = elemWrapper.DoubleParam,
            Mode = BindingMode.TwoWay,
            Converter = converter
        };
        // The same object serves as both the converter and a validation rule on the binding.
        binding.ValidationRules.Add(converter);
        textBox.SetBinding(TextBox.TextProperty, binding);
        return textBox;
    }

    public static CheckBox CreateBoundCheckBox<T>(ElementWrapper<T> elemWrapper, BuiltInParameter builtIn) where T : Element
    {
        var checkBox = new CheckBox
        {
            Name = $"{builtIn}",
        };

        checkBox.SetBinding(CheckBox.IsCheckedProperty, new Binding($"[{Enum.GetName(builtIn)}]")
        {
            Source = elemWrapper.BoolParam,
            Mode = BindingMode.TwoWay,
        });
        return checkBox;
    }

    public static ComboBox CreateElementIdBoundComboBox<W>(ElementWrapper<W> elemWrapper, BuiltInParameter builtIn, List<Element> options) where W : Element
    {
        // Options are shown by Name, and SelectedValue is each element's Id, so the selection
        // matches the ElementId stored in the parameter.
        var comboBox = new ComboBox
        {
            Name = $"{builtIn}",
            ItemsSource = options,
            DisplayMemberPath = "Name",
            SelectedValuePath = "Id",
        };

        var binding = new Binding($"[{Enum.GetName(builtIn)}]")
        {
            Source = elemWrapper.ElementIdParam,
            Mode = BindingMode.TwoWay,
        };
        comboBox.SetBinding(Selector.SelectedValueProperty, binding);

        return comboBox;
    }

    public static IEnumerable<T> GetElements<T>(Document document) where T : Element
    {
        // Returns the elements of exactly the class T, cast lazily when the result is enumerated.
        return new FilteredElementCollector(document).OfClass(typeof(T)).ToElements().Cast<T>();
    }

    public static List<Element> GetPhases(Document document)
    {
        // Phases are taken from the document's phase list in its own order and returned typed as
        // Element for the combo box.
        return document.Phases.OfType<Phase>().ToList().Cast<Element>().ToList();
    }

    public static List<Element> GetLevels(Document document)
    {
        // Sorted by descending elevation, so levels at 10, 3 and 0 appear as 10, 3, 0.
        return GetElements<Level>(document).OrderBy(l=>-l.Elevation).Cast<Element>().ToList();
    }
}
