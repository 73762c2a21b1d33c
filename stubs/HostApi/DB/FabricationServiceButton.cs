// Stand-in for the CAD host's data-model API: FabricationServiceButton.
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
    }
}
