// Stand-in for the solar analysis engine's native core: the weather data.
namespace Autodesk.Ecotect.EcotectAPI
{
    public struct EWeatherData
    {
        public byte Reserved;
    }
}
