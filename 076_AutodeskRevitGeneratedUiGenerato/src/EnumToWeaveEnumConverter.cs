/*
 * Maps a value of one enum type to the same-named member of another enum type for one-way WPF
 * bindings, and subclasses only pick the two types.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Autodesk.Revit.GeneratedUi.Generator.Wpf;

internal abstract class EnumToWeaveEnumConverter<TEnum, TWeaveEnum> : IValueConverter
	where TEnum : Enum
	where TWeaveEnum : struct, Enum
{
	public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
	{
		if (value is not TEnum enumValue)
		{
			throw new ArgumentException("Invalid value type: expected " + typeof(TEnum).Name, nameof(value));
		}

		// Matching is by name and is case-sensitive. A source member with no same-named target
		// member throws below, and an undefined source value prints as a number, which TryParse
		// also accepts.
		if (Enum.TryParse<TWeaveEnum>(enumValue.ToString(), out var weaveValue))
		{
			return weaveValue;
		}

		throw new ArgumentException(
			$"Invalid value '{enumValue}' for target enum '{typeof(TWeaveEnum).Name}'", nameof(value)
		);
	}

	public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
		throw new NotImplementedException();
}
