// Stand-in for the desktop presentation core (runs where that framework is missing): CommandManager, whose RequerySuggested
// event asks commands to re-check whether they can run; nothing raises it headless.
namespace System.Windows.Input
{
    public static class CommandManager
    {
        public static event EventHandler RequerySuggested;

        public static void InvalidateRequerySuggested() => RequerySuggested?.Invoke(null, EventArgs.Empty);
    }
}
