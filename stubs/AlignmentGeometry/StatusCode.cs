// Stand-in for the alignment geometry engine: StatusCode, the result of an engine call (negative: failed, positive: warning).
namespace Aec.AlignmentCLR
{
    public enum StatusCode
    {
        Error_OutOfRange = -2,
        Error_Failed = -1,
        Success = 0,
        Warning_Clamped = 1
    }
}
