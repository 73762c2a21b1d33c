// Stand-in for the steel host's bill-of-materials extraction: an extracted grating.
namespace Autodesk.AdvanceSteel.AstBomReport
{
    public class BomGratingItem : BomPlateItem
    {
        public string BarGratingSeries { get; set; } = "";
        public string BearingBarThicknessName { get; set; } = "";
        public string BearingBarWidthName { get; set; } = "";
        public string CrossBarName { get; set; } = "";
        public string ProductName { get; set; } = "";
        public string ConnectorName { get; set; } = "";
        public int totalNumberOfGratingConnectors { get; set; }
        public double EDValue { get; set; }
        public double WidthExtensionLeft { get; set; }
        public double WidthExtensionRight { get; set; }
        public double BarSpacing { get; set; }
        public double CrossBarSpacing { get; set; }
        public int BarQuantity { get; set; }
        public int CrossBarQuantity { get; set; }
        public double ExactPaintArea { get; set; }
    }
}
