// Stand-in for the desktop presentation core (runs where that framework is missing): UIElement; nothing is shown here, so IsVisibleChanged, MouseEnter, PreviewTextInput, focus and key events are never raised.
namespace System.Windows
{
    public class UIElement
    {
        // kept without a field, so that loading this type does not need the base library (tests run without its stand-in)
        public event DependencyPropertyChangedEventHandler IsVisibleChanged
        {
            add { }
            remove { }
        }

        public event Input.MouseEventHandler MouseEnter;

        public event Input.TextCompositionEventHandler PreviewTextInput;

        public event RoutedEventHandler GotFocus;

        public event RoutedEventHandler LostFocus;

        public event Input.KeyEventHandler KeyDown;

        public Visibility Visibility { get; set; }

        /// <summary>Never true here: nothing is shown.</summary>
        public bool IsVisible => false;
    }
}
