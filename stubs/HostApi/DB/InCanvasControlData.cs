// Stand-in for the CAD host's data-model API: InCanvasControlData, an image shown at a point of a view.
namespace Autodesk.Revit.DB
{
    public class InCanvasControlData : APIObject
    {
        public InCanvasControlData(string imagePath, XYZ position)
        {
            ImagePath = imagePath;
            Position = position;
        }

        public string ImagePath { get; set; }

        public XYZ Position { get; set; }
    }
}
