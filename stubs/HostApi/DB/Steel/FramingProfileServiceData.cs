// Stand-in for the CAD host's steel API: FramingProfileServiceData, what the framing profile service hands its server (document, element) and reads back (error code).
namespace Autodesk.Revit.DB.Steel
{
    public class FramingProfileServiceData
    {
        public FramingProfileServiceData(Document document, ElementId framingElementId)
        {
            Document = document;
            FramingElementId = framingElementId;
        }

        public Document Document { get; }

        public ElementId FramingElementId { get; }

        public int ErrorCode { get; set; }
    }
}
