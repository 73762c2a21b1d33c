using Autodesk.Http.DevPortal;

namespace Autodesk.ScenarioClient
{
    /// <summary>
    /// Marker interface so the scenario client factory can be resolved on its own.
    /// </summary>
    public interface IScenarioClientFactory : IOAuth2ClientFactoryPattern<IScenarioClient>
    {
    }
}
