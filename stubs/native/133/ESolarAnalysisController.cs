// Stand-in for the solar analysis engine's native core: the solar analysis controller.
namespace Autodesk.Ecotect.EcotectAPI
{
    public struct ESolarAnalysisController
    {
        public float StartTime, EndTime, TimeIncrement;
        public int StartDate, EndDate;
        public int CalculationMethod;
        public ECumulativeSky CumulativeSky;
        public ESolarRadiation SolarRadiation;
        public EWeatherData WeatherData;
    }
}
