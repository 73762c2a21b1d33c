// Stand-in for the CAD host's data-model API: IFCParameterTemplate, an element naming which property sets an IFC export writes.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class IFCParameterTemplate : Element
    {
        private readonly List<(PropertySetupType Type, bool Enabled, string Name)> m_propertySets = new List<(PropertySetupType, bool, string)>();

        public bool ExportIFCCommonPropertySets { get; set; }
        public bool ExportRevitElementParameters { get; set; }
        public bool ExportIFCBaseQuantities { get; set; }
        public bool ExportRevitMaterialParameters { get; set; }
        public bool ExportRevitSchedules { get; set; }
        public bool ExportUserDefinedPropertySets { get; set; }

        /// <summary>The property sets added to the template, in order.</summary>
        public IList<(PropertySetupType Type, bool Enabled, string Name)> PropertySets => m_propertySets;

        public void AddPropertySet(PropertySetupType type, bool enabled, string propertySetName) => m_propertySets.Add((type, enabled, propertySetName));

        public static IList<string> ListNames(Document document) =>
            new FilteredElementCollector(document).OfClass(typeof(IFCParameterTemplate)).Select(e => e.Name).ToList();

        /// <summary>A name is valid when it is not blank and no template of the document has it yet.</summary>
        public static bool IsValidName(Document document, string name) =>
            !string.IsNullOrWhiteSpace(name) && !ListNames(document).Contains(name);

        /// <summary>Makes a template of the given name; needs an open transaction.</summary>
        public static IFCParameterTemplate Create(Document document, string name)
        {
            if (!IsValidName(document, name))
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The template name is empty or used already.", "name");
            IFCParameterTemplate template = document.CreateElement(new IFCParameterTemplate());
            template.Name = name;
            return template;
        }
    }
}
