// Stand-in for the CAD host's data-model API: FabricationServiceButton.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FabricationServiceButton : APIObject
    {
        public bool IsStraight { get; set; }
        public int ConditionCount { get; set; }
        public FabricationServiceButton(int serviceId, int paletteIndex, int buttonIndex)
        {
            ServiceId = serviceId;
            PaletteIndex = paletteIndex;
            ButtonIndex = buttonIndex;
        }

        public int ServiceId { get; }
        public int PaletteIndex { get; }
        public int ButtonIndex { get; }
        public string Name { get; set; } = "";
        public bool Valid { get; set; } = true;
        public bool Excluded { get; set; }
        public bool IsProductList { get; set; }
        public ConnectorProfileType ProfileType { get; set; } = ConnectorProfileType.Round;
        public ConnectorDomainType Domain { get; set; } = ConnectorDomainType.Hvac;
        public HashSet<ElementId> PartTypeIds { get; } = new HashSet<ElementId>();
        /// <summary>Each condition's name, description and the largest width or diameter it takes (over the previous one's).</summary>
        public List<(string Name, string Description, double MaxSize)> Conditions { get; } = new List<(string, string, double)>();
        public bool IsValid() => Valid;
        public bool IsExcluded() => Excluded;
        /// <summary>
        /// The condition is ignored here, so every condition shares one value; Revit answers for
        /// the given condition.
        /// </summary>
        public bool GetIsProductList(int condition) => IsProductList;
        /// <summary>
        /// The condition and end are ignored here; Revit gives the profile of that condition's
        /// connector end.
        /// </summary>
        public ConnectorProfileType GetProfileType(int condition, int end) => ProfileType;
        /// <summary>
        /// The condition is ignored here; Revit answers per condition.
        /// </summary>
        public ConnectorDomainType GetDomain(int condition) => Domain;
        public string GetConditionName(int condition) => Conditions[condition].Name;
        public string GetConditionDescription(int condition) => Conditions[condition].Description;
        public bool IsSizeValidForCondition(int condition, double widthDiameter, double depth)
        {
            if (condition < 0 || condition >= Conditions.Count)
                return false;
            double size = System.Math.Max(widthDiameter, depth);
            return size <= Conditions[condition].MaxSize && (condition == 0 || size > Conditions[condition - 1].MaxSize);
        }
        public bool ContainsFabricationPartType(FabricationPartType partType) => partType != null && PartTypeIds.Contains(partType.Id);
        // the stand-in draws no button images
        public System.Drawing.Bitmap GetImage() => null;
        public System.Drawing.Bitmap GetConditionImage(int condition) => null;
    }
}
