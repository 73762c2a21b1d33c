// Stand-in for the CAD host's data-model API: a point picked as a steel connection's input, and the steel object it was picked on.
namespace Autodesk.Revit.DB.Steel
{
    public class ConnectionInputPoint
    {
        public ConnectionInputPoint(XYZ point, System.Guid objectUid)
        {
            Point = point;
            ObjectUid = objectUid;
        }

        public XYZ Point { get; }

        public System.Guid ObjectUid { get; }
    }
}
