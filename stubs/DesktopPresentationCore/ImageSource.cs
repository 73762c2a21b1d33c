// Stand-in for the desktop presentation core (runs where that framework is missing): ImageSource.
namespace System.Windows.Media
{
    public abstract class ImageSource
    {
    }
}
