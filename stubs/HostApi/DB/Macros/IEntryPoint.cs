// Stand-in for the CAD host's data-model API: IEntryPoint.
namespace Autodesk.Revit.DB.Macros
{
    public interface IEntryPoint
    {
        void FinishInitialization();

        void OnShutdown();
    }
}
