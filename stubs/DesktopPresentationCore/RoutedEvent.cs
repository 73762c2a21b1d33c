// Stand-in for the desktop presentation core (runs where that framework is missing): RoutedEvent, a registered element event.
namespace System.Windows
{
    public sealed class RoutedEvent
    {
        internal RoutedEvent(string name, RoutingStrategy routingStrategy, Type handlerType, Type ownerType)
        {
            Name = name;
            RoutingStrategy = routingStrategy;
            HandlerType = handlerType;
            OwnerType = ownerType;
        }

        public string Name { get; }

        public RoutingStrategy RoutingStrategy { get; }

        public Type HandlerType { get; }

        public Type OwnerType { get; }
    }
}
