// Stand-in for the steel automation COM library: the reader of a joint saved by an older rule format.
namespace AstSTEELAUTOMATIONLib
{
    public interface HRLConvertFiler
    {
        object readItem(string atStr);
    }
}
