/*
 * Translates the view-model stretch mode into WPF's Stretch, one member to one member, for one-way
 * bindings. A non-StretchMode value throws, and converting back is unsupported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Autodesk.Revit.GeneratedUi.Generator.Wpf;

internal class StretchModeToStretchConverter : IValueConverter
{
	public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
	{
		if (value is not Framework.ViewModel.StretchMode stretchMode)
		{
			throw new ArgumentException("Invalid value type", nameof(value));
		}

		// Each case is listed explicitly. A value outside these four, such as one cast from an
		// undefined integer, reaches the discard arm and throws.
		return stretchMode switch
		{
			Framework.ViewModel.StretchMode.None => System.Windows.Media.Stretch.None,
			Framework.ViewModel.StretchMode.Uniform => System.Windows.Media.Stretch.Uniform,
			Framework.ViewModel.StretchMode.UniformToFill => System.Windows.Media.Stretch.UniformToFill,
			Framework.ViewModel.StretchMode.Fill => System.Windows.Media.Stretch.Fill,
			_ => throw new ArgumentException("Invalid stretch mode", nameof(value))
		};
	}

	public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
		throw new NotImplementedException();
}
