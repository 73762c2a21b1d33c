// Stand-in for the vendor's helper library: Enum<T>, typed enum names and parsing.
using System;

namespace Autodesk.Extensions
{
    public static class Enum<T> where T : struct, Enum
    {
        public static T Parse(string value) => System.Enum.Parse<T>(value);

        /// <summary>The member's name; a value of no single member gives its number.</summary>
        public static string ToString(T value, bool useName) => useName ? System.Enum.GetName(value) ?? value.ToString() : value.ToString();
    }
}
