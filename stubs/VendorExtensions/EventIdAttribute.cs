// Stand-in for the vendor's helper library: EventIdAttribute, the log event id and name of an enum value.
using System;

namespace Autodesk.Extensions
{
    [AttributeUsage(AttributeTargets.Field)]
    public class EventIdAttribute : Attribute
    {
        public EventIdAttribute(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public int Id { get; }

        public string Name { get; }
    }
}
