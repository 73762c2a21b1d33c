// Stand-in for the desktop presentation framework (runs where that framework is missing): Run, a piece of text inside a text block.
namespace System.Windows.Documents
{
    public class Run
    {
    }
}
