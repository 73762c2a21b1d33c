// Stand-in for the solar analysis engine's native core: the ray-tracing namespace and its transparency callback.
namespace Autodesk.Ecotect.EcotectAPI
{
    public static class RT
    {
        public struct GetTransparencyValueOnRayImpl
        {
            public GetTransparencyValueOnRay Base;
        }
    }
}
