// Stand-in for the vendor's helper library: ObjectExtensions, To<>() conversions.
using System;

namespace Autodesk.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>The member of the other enum with the same name.</summary>
        public static T To<T>(this Enum value) where T : struct, Enum => System.Enum.Parse<T>(value.ToString());

        /// <summary>Maps the value through the function.</summary>
        public static TResult To<T, TResult>(this T value, Func<T, TResult> map) => map(value);
    }
}
