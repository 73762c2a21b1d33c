using System;
using System.Windows;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Utils;

/// <summary>
/// Inline set-up of elements built in code: each returns the element it was given.
/// </summary>
internal static class ElementExtensions
{
    public static E Apply<E, V>(this E element, Action<DependencyObject, V> setter, V value) where E : DependencyObject
    {
        setter(element, value);
        return element;
    }

    public static E With<E>(this E element, Action<E> action)
    {
        action(element);
        return element;
    }
}
