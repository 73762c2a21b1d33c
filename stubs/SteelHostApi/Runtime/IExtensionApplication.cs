// Stand-in for the steel host's runtime API: the interface a plug-in's start class implements.
namespace Autodesk.AdvanceSteel.Runtime
{
    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }
}
