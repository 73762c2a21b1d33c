// Stand-in for the desktop presentation core (runs where that framework is missing): EventManager, which registers routed events.
namespace System.Windows
{
    public static class EventManager
    {
        public static RoutedEvent RegisterRoutedEvent(string name, RoutingStrategy routingStrategy, Type handlerType, Type ownerType)
            => new RoutedEvent(name, routingStrategy, handlerType, ownerType);
    }
}
