using Autodesk.Http.DevPortal;

namespace ParametersServiceDB.Administration
{
    /// <summary>
    /// Builds <see cref="IAdministrationClient"/>s on given options and pipeline.
    /// </summary>
    public interface IAdministrationClientFactory : IOAuth2ClientFactoryPattern<IAdministrationClient>
    {
    }
}
