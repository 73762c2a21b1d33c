// Stand-in for the desktop presentation core (runs where that framework is missing): RoutedEventArgs, the data of an element's events.
namespace System.Windows
{
    public class RoutedEventArgs : EventArgs
    {
        /// <summary>Whether a handler has dealt with the event, so that it travels no further.</summary>
        public bool Handled { get; set; }
    }
}
