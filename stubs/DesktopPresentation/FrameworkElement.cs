// Stand-in for the desktop presentation framework (runs where that framework is missing): FrameworkElement, which the add-in framework's control factory names as a type constraint; nothing lays elements out here, so Loaded, Unloaded and SizeChanged are never raised.
namespace System.Windows
{
    public class FrameworkElement : UIElement
    {
        public event RoutedEventHandler Loaded;

        public event RoutedEventHandler Unloaded;

        public event SizeChangedEventHandler SizeChanged;

        /// <summary>Never raised here: no markup loader ends an element's initialisation.</summary>
        public event EventHandler Initialized;

        public string Name { get; set; }

        public double Width { get; set; } = double.NaN;

        public double Height { get; set; } = double.NaN;

        public double MinWidth { get; set; }

        public double MinHeight { get; set; }

        public double MaxWidth { get; set; } = double.PositiveInfinity;

        public double MaxHeight { get; set; } = double.PositiveInfinity;

        public HorizontalAlignment HorizontalAlignment { get; set; }

        public VerticalAlignment VerticalAlignment { get; set; }

        /// <summary>The object the element's bindings read from; kept as set (no element tree hands it down here).</summary>
        public object DataContext { get; set; }

        /// <summary>Keeps the binding for the property; nothing evaluates it here.</summary>
        public Data.BindingExpressionBase SetBinding(DependencyProperty dp, Data.BindingBase binding) => Data.BindingOperations.Bind(this, dp, binding);
    }
}
