// Stand-in for the vendor HTTP framework: CircuitObserverSnapshot, how many circuits are open.
namespace Autodesk.Http.CircuitBreaker
{
    public class CircuitObserverSnapshot
    {
        public int OpenCount { get; set; }
    }
}
