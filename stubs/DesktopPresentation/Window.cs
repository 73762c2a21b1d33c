// Stand-in for the desktop presentation framework (runs where that framework is missing): Window, which settings classes name in a constructor that reflection (XML serialization) resolves.
// Nothing is shown here: a dialog returns at once, as one the user closed without accepting (ShowDialog answers false, which callers take as cancelled).
namespace System.Windows
{
    public class Window : Controls.ContentControl
    {
        public bool? ShowDialog() => false;

        /// <summary>The dispatcher of the thread asking: no window here runs a loop of its own.</summary>
        public Threading.Dispatcher Dispatcher => Threading.Dispatcher.CurrentDispatcher;

        public WindowStyle WindowStyle { get; set; } = WindowStyle.SingleBorderWindow;

        public WindowStartupLocation WindowStartupLocation { get; set; }

        public ResizeMode ResizeMode { get; set; } = ResizeMode.CanResize;

        public SizeToContent SizeToContent { get; set; }

        // never shown, so none of these is raised here
        public event EventHandler SourceInitialized;

        public event EventHandler ContentRendered;

        public event ComponentModel.CancelEventHandler Closing;

        public event EventHandler Closed;

        /// <summary>Nothing is open here, so there is nothing to close.</summary>
        public void Close()
        {
        }

        /// <summary>The window an element belongs to: here only a window itself, as no element has a parent.</summary>
        public static Window GetWindow(DependencyObject dependencyObject) => (object)dependencyObject as Window;
    }
}
