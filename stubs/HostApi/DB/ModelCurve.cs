// Stand-in for the CAD host's data-model API: ModelCurve, a line drawn in the model.
namespace Autodesk.Revit.DB
{
    public class ModelCurve : CurveElement
    {
    }
}
