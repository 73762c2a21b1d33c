// Stand-in for the CAD host's data-model API: IRebarUpdateServer, an add-in's server that computes free-form rebar sets.
using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.Revit.DB.Structure
{
    public interface IRebarUpdateServer : IExternalServer
    {
        bool GenerateCurves(RebarCurvesData data);

        bool TrimExtendCurves(RebarTrimExtendData data);

        bool GetCustomHandles(RebarHandlesData data);

        bool GetCustomHandleName(RebarHandleNameData data);

        bool GetHandlesPosition(RebarHandlePositionData data);
    }
}
