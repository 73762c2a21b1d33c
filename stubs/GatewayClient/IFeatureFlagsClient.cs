// Stand-in for the cloud gateway's feature-flags client: IFeatureFlagsClient (named as a type argument only).
namespace Autodesk.Gateway.Client.Feature
{
    public interface IFeatureFlagsClient
    {
    }
}
