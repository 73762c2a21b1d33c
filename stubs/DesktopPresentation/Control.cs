// Stand-in for the desktop presentation framework (runs where that framework is missing): Control, the base of templated controls; no template is applied here.
namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        public Thickness Padding { get; set; }
    }
}
