// Stand-in for the desktop framework's base library (runs where that framework is missing): DispatcherPriority.
namespace System.Windows.Threading
{
    public enum DispatcherPriority
    {
        Inactive = 0,
        SystemIdle = 1,
        ApplicationIdle = 2,
        ContextIdle = 3,
        Background = 4,
        Input = 5,
        Loaded = 6,
        Render = 7,
        DataBind = 8,
        Normal = 9,
        Send = 10
    }
}
