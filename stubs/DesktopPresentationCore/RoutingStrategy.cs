// Stand-in for the desktop presentation core (runs where that framework is missing): RoutingStrategy, how a routed event travels.
namespace System.Windows
{
    public enum RoutingStrategy
    {
        Tunnel,
        Bubble,
        Direct
    }
}
