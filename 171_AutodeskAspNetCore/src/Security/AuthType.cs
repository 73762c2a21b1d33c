namespace Autodesk.AspNetCore.Security
{
    /// <summary>
    /// Defines the allowed type of token that a service can use to process a request.
    /// </summary>
    [System.Flags]
    public enum AuthType
    {
        /// <summary>
        /// Each value is a distinct bit, so a service can OR several to accept multiple token
        /// kinds.
        /// </summary>
        ThreeLegged = 0b_0001,
        TwoLegged = 0b_0010,
        NoToken = 0b_0100,
        /// <summary>
        /// Any is 0b_0111.
        /// </summary>
        Any = ThreeLegged | TwoLegged | NoToken
    }
}
