// Stand-in for the desktop presentation framework (runs where that framework is missing): Binding, a property path read from a source (the element's data context when none is given); kept as given, nothing evaluates it here.
namespace System.Windows.Data
{
    public class Binding : BindingBase
    {
        public Binding(string path) => PathText = path;

        internal string PathText { get; }

        public object Source { get; set; }

        public BindingMode Mode { get; set; } = BindingMode.Default;

        public IValueConverter Converter { get; set; }
    }
}
