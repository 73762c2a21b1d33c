// Stand-in for the desktop presentation framework (runs where that framework is missing): Button, a push button.
namespace System.Windows.Controls
{
    public class Button : Primitives.ButtonBase
    {
    }
}
