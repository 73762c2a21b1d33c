// Stand-in for the vendor's helper library: Enum<T>, typed enum names and parsing.
using System;
using System.Linq;

namespace Autodesk.Extensions
{
    public static class Enum<T> where T : struct, Enum
    {
        public static T Parse(string value) => System.Enum.Parse<T>(value);

        /// <summary>The member's name; a value of no single member gives its number.</summary>
        public static string ToString(T value, bool useName) => useName ? System.Enum.GetName(value) ?? value.ToString() : value.ToString();

        /// <summary>The string the member's TAttr (an EnumStringValueAttribute) gives; without one, its name.</summary>
        public static string ToString<TAttr>(T value) where TAttr : EnumStringValueAttribute =>
            typeof(T).GetField(value.ToString())?.GetCustomAttributes(typeof(TAttr), false).OfType<TAttr>().FirstOrDefault()?.Value ?? value.ToString();
    }
}
