// Stand-in for the vendor's helper library: EnumStringValueAttribute, a string value for an enum member.
using System;

namespace Autodesk.Extensions
{
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumStringValueAttribute : Attribute
    {
        public EnumStringValueAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
