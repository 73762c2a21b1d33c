namespace Autodesk.CoordinationModelDB
{
    /// <summary>
    /// Proxy to the sign-in user interface
    /// </summary>
    public interface IAuthUIProxy
    {
        /// <summary>
        /// The returned bool is the sign-in outcome reported by the implementation.
        /// </summary>
        bool Login();
    }
}
