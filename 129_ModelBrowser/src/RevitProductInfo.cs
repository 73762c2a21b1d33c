/*
 * Captures the running product's version number, build, name, product type and a language code in
 * one snapshot for the pages. The values are read once, in FromApplication, which the
 * application's startup calls. ToLanguageCode maps the host's language enum name to a short code
 * by testing prefixes in a fixed order. Any name matching none of them gives en.
 */
using Autodesk.Revit.ApplicationServices;

namespace ModelBrowser
{
    /// <summary>
    /// What the pages learn about the running product (serialized for getRevitProductInfo).
    /// </summary>
    public class RevitProductInfo
    {
        public string ProductVersion { get; set; }

        public string ProductBuild { get; set; }

        public string ProductName { get; set; }

        /// <summary>The page language: the two-letter code of the session's language.</summary>
        public string Language { get; set; }

        public ProductType ProductType { get; set; }

        internal static RevitProductInfo FromApplication(ControlledApplication application)
        {
            // Each value is read when this runs; the object is not refreshed afterwards.
            return new RevitProductInfo
            {
                ProductVersion = application.VersionNumber,
                ProductBuild = application.VersionBuild,
                ProductName = application.VersionName,
                Language = ToLanguageCode(application.Language),
                ProductType = application.Product
            };
        }

        /// <summary>"English_USA" gives "en", "German" gives "de"; an unknown language gives "en".</summary>
        internal static string ToLanguageCode(LanguageType language)
        {
            // The test works on the enum member's name, not its numeric value.
            string name = language.ToString();
            if (name.StartsWith("English")) return "en";
            if (name.StartsWith("German")) return "de";
            if (name.StartsWith("French")) return "fr";
            if (name.StartsWith("Italian")) return "it";
            if (name.StartsWith("Spanish")) return "es";
            if (name.StartsWith("Japanese")) return "ja";
            if (name.StartsWith("Korean")) return "ko";
            // The full Chinese_Simplified and Chinese_Traditional prefixes are needed to tell the
            // two Chinese variants apart.
            if (name.StartsWith("Chinese_Simplified")) return "zh-CN";
            if (name.StartsWith("Chinese_Traditional")) return "zh-TW";
            if (name.StartsWith("Russian")) return "ru";
            if (name.StartsWith("Czech")) return "cs";
            if (name.StartsWith("Polish")) return "pl";
            if (name.StartsWith("Hungarian")) return "hu";
            // Brazilian_Portuguese is the only Portuguese prefix tested, so a name that starts
            // with plain Portuguese gives en.
            if (name.StartsWith("Brazilian_Portuguese")) return "pt-BR";
            return "en";
        }
    }
}
