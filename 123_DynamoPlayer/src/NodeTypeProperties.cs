/*
 * Holds descriptions of node properties for API clients: slider bounds and number kind, dropdown
 * options, a 3D view's camera and value formats. It also provides helpers that turn formats and
 * values into strings.
 */
using System.Collections.Generic;
using System.Globalization;

namespace DynamoPlayer
{
    public class SliderProperties
    {
        public double MinimumValue { get; set; }
        public double MaximumValue { get; set; }
        public double StepValue { get; set; }
        public SliderNumberType NumberType { get; set; }
    }

    public enum SliderNumberType
    {
        Integer,
        Double
    }

    public class DropdownProperties
    {
        public List<string> Options { get; set; }
    }

    /// <summary>Marks an input whose value is a selection of elements in the host.</summary>
    public class HostSelectionProperties
    {
    }

    public class Watch3dProperties
    {
        public Camera Camera { get; set; }
    }

    public enum ValueSchemaFormat
    {
        Png,
        GLTF,
        File,
        Directory
    }

    public static class ValueSchemaFormatExtensions
    {
        /// <summary>
        /// Lowercases the enum name, so GLTF gives "gltf" and Png gives "png".
        /// </summary>
        public static string ToSerializedValue(this ValueSchemaFormat format) => format.ToString().ToLowerInvariant();
    }

    public static class Converters
    {
        /// <summary>
        /// Invariant culture makes 1.5 come out as "1.5" on any locale, and a null value gives an
        /// empty string.
        /// </summary>
        public static ValueStringContainer SingleValueContainer(object value) =>
            new ValueStringContainer { Value = System.Convert.ToString(value, CultureInfo.InvariantCulture) };
    }
}
