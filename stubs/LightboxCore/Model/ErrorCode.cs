// Stands in for the association engine library: ErrorCode, how a rule run ended.
namespace LightboxCore.Model
{
    public enum ErrorCode
    {
        Success,
        Failure,
        Generic
    }
}
