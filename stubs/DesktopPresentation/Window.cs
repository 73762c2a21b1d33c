// Stand-in for the desktop presentation framework (runs where that framework is missing): Window, which settings classes name in a constructor that reflection (XML serialization) resolves.
namespace System.Windows
{
    public class Window
    {
    }
}
