// Stand-in for the desktop presentation framework (runs where that framework is missing): WindowStartupLocation, where a window first opens.
namespace System.Windows
{
    public enum WindowStartupLocation
    {
        Manual = 0,
        CenterScreen = 1,
        CenterOwner = 2
    }
}
