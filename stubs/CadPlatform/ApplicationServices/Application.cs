// Stand-in for the CAD platform's application API: the application object.
namespace Autodesk.AutoCAD.ApplicationServices
{
    public static class Application
    {
        public static DocumentCollection DocumentManager { get { return Core.Application.DocumentManager; } }
        public static Window MainWindow { get; } = new Window();

        public static object GetSystemVariable(string name) { return Core.Application.GetSystemVariable(name); }
        public static void SetSystemVariable(string name, object value) { Core.Application.SetSystemVariable(name, value); }
    }
}
