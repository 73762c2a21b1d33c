// Stand-in for the solar analysis engine's native core: the model object.
namespace Autodesk.Ecotect.EcotectAPI
{
    public struct EModel
    {
        public float CalculationMinimumOffset;
        public float NorthOffset;
        public ESolarAnalysisController Controller;
    }
}
