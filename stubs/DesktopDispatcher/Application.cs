// Stand-in for the desktop UI framework's thread dispatcher (runs where that framework is missing): Application.
namespace System.Windows
{
    /// <summary>A headless process has no application object, so Current stays null.</summary>
    public class Application
    {
        public static Application Current { get; protected set; }

        public Window MainWindow { get; set; }
    }
}
