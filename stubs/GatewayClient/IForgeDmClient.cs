// Stand-in for the cloud gateway's Forge data-management client: IForgeDmClient (named as a type argument only).
namespace Autodesk.Gateway.Client.Forge
{
    public interface IForgeDmClient
    {
    }
}
