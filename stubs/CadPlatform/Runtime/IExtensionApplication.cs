// Stand-in for the CAD platform's runtime API: the interface a plug-in's start class implements.
namespace Autodesk.AutoCAD.Runtime
{
    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }
}
