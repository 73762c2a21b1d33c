// Stand-in for the desktop presentation framework (runs where that framework is missing): Slider, a markup-named slider.
namespace System.Windows.Controls
{
    public class Slider : Control
    {
    }
}
