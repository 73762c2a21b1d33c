// Stand-in for the CAD host's data-model API: FabricationService, a fabrication service's palettes of buttons.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FabricationService
    {
        public int ServiceId { get; set; }
        public string Name { get; set; }
        public List<List<FabricationServiceButton>> Palettes { get; set; } = new List<List<FabricationServiceButton>>();
        public int PaletteCount => Palettes.Count;
        public int GetButtonCount(int palette) => Palettes[palette].Count;
        public FabricationServiceButton GetButton(int palette, int button) => Palettes[palette][button];
    }
}
