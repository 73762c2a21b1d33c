namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// Signs-in state plus observer registration for account events.
    /// </summary>
    public interface IAdWebServices
    {
        /// <summary>
        /// Check if user is signed into Autodesk Account
        /// </summary>
        /// <returns>True if authenticated user exists. False otherwise.</returns>
        bool IsLoggedIn();

        /// <summary>
        /// Register an observer for AdWebServices events.
        /// </summary>
        void AddObserver(IAdWebServicesObserver observer);
    }
}
