// Stand-in for the solar analysis engine's native core: the cumulative sky.
namespace Autodesk.Ecotect.EcotectAPI
{
    public struct ECumulativeSky
    {
        public int StartDate, EndDate;
        public float StartTime, EndTime, TimeIncrement;
        public float Latitude, Longitude, ReferenceLongitude, NorthOffset;
        public bool DaylightSavingTime, AccumulationMultipleDistributions;
    }
}
