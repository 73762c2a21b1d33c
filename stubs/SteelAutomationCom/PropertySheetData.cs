// Stand-in for the steel automation COM library: the host sheet's settings a rule fills.
namespace AstSTEELAUTOMATIONLib
{
    public class PropertySheetData
    {
        public int SheetPrompt { get; set; }
        public int FirstPageBitmapIndex { get; set; }
        public eGUIDimension ResizeOption { get; set; }
    }
}
