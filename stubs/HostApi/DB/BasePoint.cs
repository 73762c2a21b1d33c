// Stand-in for the CAD host's data-model API: BasePoint, the project base point or the survey point.
namespace Autodesk.Revit.DB
{
    public class BasePoint : Element
    {
        public bool IsShared { get; set; }

        public bool Clipped { get; set; }
        /// <summary>Where the point stands: its location point.</summary>
        public XYZ Position => (Location as LocationPoint)?.Point ?? XYZ.Zero;

        /// <summary>The document's survey point, added the first time it is asked for.</summary>
        public static BasePoint GetSurveyPoint(Document document)
        {
            foreach (Element element in new FilteredElementCollector(document).OfClass(typeof(BasePoint)))
            {
                if (((BasePoint)element).IsShared) return (BasePoint)element;
            }
            var point = new BasePoint { IsShared = true };
            document.AddElement(point);
            return point;
        }
    }
}
