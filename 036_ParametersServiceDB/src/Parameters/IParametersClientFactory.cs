using Autodesk.Http.DevPortal;

namespace ParametersServiceDB.Parameters
{
    /// <summary>
    /// Builds <see cref="IParametersClient"/>s on given options and pipeline.
    /// </summary>
    public interface IParametersClientFactory : IOAuth2ClientFactoryPattern<IParametersClient>
    {
    }
}
