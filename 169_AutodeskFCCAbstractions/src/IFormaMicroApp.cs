namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// A web micro-app that must set up its hosts before it loads.
    /// </summary>
    public interface IFormaMicroApp
    {
        /// <summary>
        /// Sets up the hosts used by the micro app.
        /// </summary>
        void SetupMicroAppHosts();
    }
}
