// Stand-in for the steel host's interop API: where the host keeps the plug-in's file functions.
namespace Autodesk.AdvanceSteel.InteropServices
{
    public static class AstFilesFunctionalities
    {
        public static IFileFunctionalities Impl { get; private set; }

        public static void setImpl(IFileFunctionalities impl)
        {
            Impl = impl;
        }
    }
}
