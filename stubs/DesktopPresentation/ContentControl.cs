// Stand-in for the desktop presentation framework (runs where that framework is missing): ContentControl, which the add-in framework's control factory names as a type constraint.
namespace System.Windows.Controls
{
    public class ContentControl : FrameworkElement
    {
        public object Content { get; set; }
    }
}
