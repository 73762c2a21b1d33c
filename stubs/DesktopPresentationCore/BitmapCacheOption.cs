// Stand-in for the desktop presentation core (runs where that framework is missing): BitmapCacheOption.
namespace System.Windows.Media.Imaging
{
    public enum BitmapCacheOption
    {
        Default = 0,
        OnDemand = 0,
        OnLoad = 1,
        None = 2
    }
}
