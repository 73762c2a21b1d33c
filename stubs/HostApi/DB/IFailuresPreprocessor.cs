// Stand-in for the CAD host's data-model API: IFailuresPreprocessor, an add-in's handling of a transaction's failures before they are shown.
namespace Autodesk.Revit.DB
{
    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }
}
