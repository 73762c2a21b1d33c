// Stand-in for the CAD host's data-model API: FabricationService, a fabrication service's palettes of buttons.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FabricationService : APIObject
    {
        public int ServiceId { get; set; }
        public string Name { get; set; }
        public List<List<FabricationServiceButton>> Palettes { get; set; } = new List<List<FabricationServiceButton>>();
        public int PaletteCount => Palettes.Count;
        public int GetButtonCount(int palette) => Palettes[palette].Count;
        public FabricationServiceButton GetButton(int palette, int button) => Palettes[palette][button];
        public int PartTemplateId { get; set; }
        public List<string> PaletteNames { get; set; } = new List<string>();
        public HashSet<int> ExcludedPalettes { get; } = new HashSet<int>();
        public string GetPaletteName(int palette) => palette < PaletteNames.Count ? PaletteNames[palette] : "";
        public bool IsValidPaletteIndex(int palette) => palette >= 0 && palette < PaletteCount;
        public bool IsValidButtonIndex(int palette, int button) => IsValidPaletteIndex(palette) && button >= 0 && button < GetButtonCount(palette);
        public bool IsPaletteExcluded(int palette) => ExcludedPalettes.Contains(palette);
        /// <summary>Replaces the whole set of excluded palettes.</summary>
        public void SetServicePaletteExclusions(IList<int> palettes)
        {
            ExcludedPalettes.Clear();
            ExcludedPalettes.UnionWith(palettes.Where(IsValidPaletteIndex));
        }
        public void OverrideServiceButtonExclusion(int palette, int button, bool exclude) => GetButton(palette, button).Excluded = exclude;
    }
}
