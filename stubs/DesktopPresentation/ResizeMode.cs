// Stand-in for the desktop presentation framework (runs where that framework is missing): ResizeMode, whether the user can resize a window.
namespace System.Windows
{
    public enum ResizeMode
    {
        NoResize = 0,
        CanResize = 2
    }
}
