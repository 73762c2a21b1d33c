using Autodesk.AECDM.Http;

namespace Autodesk.Revit.AECDMTransmitter
{
    /// <summary>
    /// Preserving the interface for back compatibility
    /// </summary>
    public interface ITokenProvider : IForgeTokenProvider
    {
        /// <summary>
        /// Returns whether or not we currently have an unexpired access token
        /// </summary>
        /// <returns></returns>
        bool IsLoggedIn();

        /// <summary>
        /// Refresh the token if it's expired.
        /// </summary>
        void RefreshToken();
    }
}
