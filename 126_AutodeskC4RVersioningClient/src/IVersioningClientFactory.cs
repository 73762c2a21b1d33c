namespace Autodesk.C4R.Versioning.Client
{
    using Autodesk.Http.DevPortal;

    /// <summary>
    /// Marker interface so the versioning client factory can be resolved on its own.
    /// </summary>
    public interface IVersioningClientFactory : IOAuth2ClientFactoryPattern<IVersioningClient>
    {
    }
}
