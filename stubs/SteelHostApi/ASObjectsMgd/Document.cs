// Stand-in for the steel host's managed API: the model objects library: a wrapper of a native document.
namespace ASObjectsMgd
{
    public class Document
    {
    }
}
