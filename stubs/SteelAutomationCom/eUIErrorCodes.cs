// Stand-in for the steel automation COM library: the eUIErrorCodes enumeration (values as the host's type library gives them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eUIErrorCodes
    {
        kUINormal,
        kUIError,
        kUICancel,
        kUIRejected,
        kUIKwd,
        kUIInputTruncated,
        kUINoResult
    }
}
