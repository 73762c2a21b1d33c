// Stand-in for the vendor HTTP framework: IOAuth2ClientFactoryPattern<T>, a client factory usable for OAuth2 clients.
namespace Autodesk.Http.DevPortal
{
    public interface IOAuth2ClientFactoryPattern<out T> : IClientFactoryPattern<T>
    {
    }
}
