// Stand-in for the CAD host's data-model API: MultipleValuesIndicationSettings, the text shown where selected elements differ in a value.
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.DB
{
    public class MultipleValuesIndicationSettings
    {
        private static readonly ConditionalWeakTable<Document, MultipleValuesIndicationSettings> s_settings = new ConditionalWeakTable<Document, MultipleValuesIndicationSettings>();

        public bool Custom { get; set; }

        public string CustomValue { get; set; } = "";

        public string Value { get; set; } = "<varies>";

        /// <summary>The document's settings (the defaults until changed).</summary>
        public static MultipleValuesIndicationSettings GetMultipleValuesIndicationSettings(Document document) => s_settings.GetOrCreateValue(document);
    }
}
