// Stand-in for the vendor's helper library: EventIdEnum, the log event id and name an enum value's EventIdAttribute gives.
using System;
using System.Reflection;

namespace Autodesk.Extensions
{
    public static class EventIdEnum<T> where T : struct, Enum
    {
        public static int GetId(T value) => Attribute(value)?.Id ?? Convert.ToInt32(value);

        public static string GetName(T value) => Attribute(value)?.Name ?? value.ToString();

        private static EventIdAttribute Attribute(T value) => typeof(T).GetField(value.ToString())?.GetCustomAttribute<EventIdAttribute>();
    }
}
