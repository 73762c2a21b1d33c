/*
 * Static lookup of the appearance-asset parameters that are exported for each appearance category.
 * ParameterExists filters by exact, case-sensitive category and parameter names, and tags the four
 * real-world texture scale and offset parameters as lengths. ParameterToDegamma separately marks
 * colour parameters by the end of their names, whatever their category.
 */
using System.Collections.Generic;

namespace Autodesk.Revit.DB.SPD
{
    /// <summary>
    /// The appearance parameters the renderer knows, by appearance category, with the unit of the
    /// lengths among them.
    /// </summary>
    internal static class MappingTable
    {
        /// <summary>
        /// Only these four get the unit "length"; texture_WAngle and the repeat parameters of the
        /// same category do not.
        /// </summary>
        private static readonly string[] s_textureLengths =
        {
            "texture_RealWorldScaleX", "texture_RealWorldScaleY", "texture_RealWorldOffsetX", "texture_RealWorldOffsetY"
        };

        /// <summary>
        /// The keys must match exactly; for a category not listed here, such as "Stone",
        /// ParameterExists returns false for every parameter.
        /// </summary>
        private static readonly Dictionary<string, string[]> s_parameters = new Dictionary<string, string[]>
        {
            ["Generic"] = new[]
            {
                "generic_diffuse", "generic_diffuse_image_fade", "generic_glossiness", "generic_transparency", "generic_transparency_image_fade",
                "generic_refraction_index", "generic_refraction_translucency_weight", "generic_reflectivity_at_0deg", "generic_reflectivity_at_90deg",
                "generic_self_illum_luminance", "generic_self_illum_filter_map", "generic_self_illum_color_temperature", "generic_bump_map",
                "generic_bump_amount", "generic_cutout_opacity", "generic_is_metal", "generic_backface_cull", "common_Tint_toggle", "common_Tint_color"
            },
            ["UnifiedBitmap"] = new[]
            {
                "unifiedbitmap_Bitmap", "unifiedbitmap_Invert", "unifiedbitmap_RGBAmount", "texture_RealWorldScaleX", "texture_RealWorldScaleY",
                "texture_RealWorldOffsetX", "texture_RealWorldOffsetY", "texture_WAngle", "texture_URepeat", "texture_VRepeat"
            },
            ["Metal"] = new[] { "metal_type", "metal_color", "metal_finish", "metal_pattern", "metal_pattern_height", "common_Tint_toggle", "common_Tint_color" },
            ["Glazing"] = new[] { "glazing_transmittance_color", "glazing_transmittance_map", "glazing_reflectance", "glazing_no_levels", "common_Tint_toggle", "common_Tint_color" },
            ["Ceramic"] = new[] { "ceramic_type", "ceramic_color", "ceramic_application", "ceramic_pattern", "ceramic_pattern_amount", "common_Tint_toggle", "common_Tint_color" },
            ["Concrete"] = new[] { "concrete_color", "concrete_sealant", "concrete_finish", "concrete_bm_map", "concrete_brightmode", "common_Tint_toggle", "common_Tint_color" },
            ["Wallpaint"] = new[] { "wallpaint_color", "wallpaint_finish", "wallpaint_application", "common_Tint_toggle", "common_Tint_color" },
        };

        /// <summary>True when the category has the parameter; a length gets the unit "length".</summary>
        public static bool ParameterExists(string category, string parameterName, ref string unit)
        {
            string[] names;
            // A missing category or parameter returns false and leaves unit untouched.
            if (!s_parameters.TryGetValue(category, out names) || System.Array.IndexOf(names, parameterName) < 0)
                return false;
            // unit is only ever set here, never cleared. For example, texture_RealWorldScaleX
            // under UnifiedBitmap returns true with unit "length", while texture_URepeat returns
            // true and leaves the caller's value.
            if (System.Array.IndexOf(s_textureLengths, parameterName) >= 0)
                unit = "length";
            return true;
        }

        /// <summary>Colours are given gamma-encoded and exported linear.</summary>
        public static bool ParameterToDegamma(string parameterName)
        {
            // Matching is by suffix: "metal_color", "common_Tint_color" and "generic_diffuse"
            // qualify, but "generic_diffuse_image_fade" and "glazing_transmittance_map" do not.
            return parameterName.EndsWith("_color") || parameterName.EndsWith("_diffuse") || parameterName.EndsWith("_transmittance_color");
        }
    }
}
