/*
 * Three WPF value converters that turn view-model values into visuals for a step indicator. Two of
 * them use a bool to choose between paired resource keys, and the third maps a step position to a
 * horizontal alignment. Lookups go through Application.Current.TryFindResource, so the result
 * depends on which resource dictionaries are merged at runtime, and it is null when a key is
 * absent. None of them supports converting back.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Autodesk.EnergyModelGuide.Application.Utils
{
    #region Converters

    /// <summary>
    /// The converter parameter names which visual property is wanted ("Stroke", "FontWeight" or
    /// "Fill"), and the bool chooses the selected or default key for it. For example, true with
    /// "FontWeight" returns whatever the bold font-weight resource holds, and false returns the
    /// regular one.
    /// </summary>
    [ValueConversion(typeof(bool), typeof(object))]
    public class BoolToResourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a boolean true counts as not selected, including null or an
            // unset binding value.
            bool isSelected = value is bool selected && selected;
            string param = parameter as string;

            switch (param)
            {
                case "Stroke":
                    var strokeResourceKey = isSelected
                        ? "AdskComponentStepindicatorNodeBorderColorSelected"
                        : "AdskComponentStepindicatorNodeBorderColorDefault";
                    return System.Windows.Application.Current.TryFindResource(strokeResourceKey);

                case "FontWeight":
                    var fontWeightResourceKey = isSelected
                        ? "AdskComponentTypographyBoldFontWeight"
                        : "AdskComponentTypographyRegularFontWeight";
                    return System.Windows.Application.Current.TryFindResource(fontWeightResourceKey);

                case "Fill":
                    var fillResourceKey = isSelected
                        ? "AdskComponentStepindicatorLightweightNodeBackgroundColorComplete"
                        : "AdskComponentStepindicatorNodeBackgroundColorDefault";
                    return System.Windows.Application.Current.TryFindResource(fillResourceKey);

                default:
                    // An unknown or missing parameter yields UnsetValue rather than null, so the
                    // binding falls back to its FallbackValue or the property's default.
                    return DependencyProperty.UnsetValue;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Returns a Color rather than a brush, for target properties that take a plain color.
    /// </summary>
    [ValueConversion(typeof(bool), typeof(Color))]
    public class BoolToShadowColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool isSelected = value is bool selected && selected;

            var colorResourceKey = isSelected
                ? "AdskComponentStepindicatorNodeTextColorSelected"
                : "AdskComponentStepindicatorNodeTextColorDefault";

            // Only a SolidColorBrush resource carries a single Color, so a missing key or any
            // other brush type falls through to Transparent.
            if (System.Windows.Application.Current.TryFindResource(colorResourceKey) is SolidColorBrush brush)
            {
                return brush.Color;
            }

            return Colors.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    [ValueConversion(typeof(Autodesk.EnergyModelGuide.Application.ViewModels.StepPosition), typeof(HorizontalAlignment))]
    public class StepAlignmentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-StepPosition values, including null, give Center, as does any enum value other
            // than First, Middle and Last.
            if (value is Autodesk.EnergyModelGuide.Application.ViewModels.StepPosition position)
            {
                return position switch
                {
                    Autodesk.EnergyModelGuide.Application.ViewModels.StepPosition.First => HorizontalAlignment.Left,
                    Autodesk.EnergyModelGuide.Application.ViewModels.StepPosition.Middle => HorizontalAlignment.Center,
                    Autodesk.EnergyModelGuide.Application.ViewModels.StepPosition.Last => HorizontalAlignment.Right,
                    _ => HorizontalAlignment.Center
                };
            }
            
            return HorizontalAlignment.Center;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    #endregion Converters
}
