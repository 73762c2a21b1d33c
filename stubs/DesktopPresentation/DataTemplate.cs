// Stand-in for the desktop presentation framework (runs where that framework is missing): DataTemplate, how a data item is shown; nothing is built from it here.
namespace System.Windows
{
    public class DataTemplate
    {
    }
}
