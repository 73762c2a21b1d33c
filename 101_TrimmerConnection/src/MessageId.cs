namespace TrimmerConnection
{
    /// <summary>
    /// Ids of the validation messages in the host's GUI string table (the same ones the single
    /// trimmer connection shows).
    /// </summary>
    public enum MessageId
    {
        MemberType = 83039,
        BoltValidationError = 83563,
        MemberMsg = 91014,
        OrthogonalMsg3 = 91016,
        OrthogonalValidationError = 91017,
        OrthogonalMsg1 = 91018,
        OrthogonalMsg2 = 91019
    }
}
