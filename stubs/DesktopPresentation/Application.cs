// Stand-in for the desktop presentation framework (runs where that framework is missing): Application, whose LoadComponent has no compiled markup to load here, so a page keeps what its constructor made.
namespace System.Windows
{
    public class Application
    {
        public static void LoadComponent(object component, Uri resourceLocator)
        {
        }
    }
}
