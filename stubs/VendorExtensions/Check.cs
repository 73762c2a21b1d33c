// Stand-in for the vendor's helper library: Check, argument guards.
using System;
using System.Runtime.CompilerServices;

namespace Autodesk.Extensions
{
    public static class Check
    {
        public static void IsNotNull(object value, [CallerArgumentExpression(nameof(value))] string name = null)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
        }

        public static void IsNotNullOrWhitespace(string value, [CallerArgumentExpression(nameof(value))] string name = null)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new ArgumentException("Value cannot be null, empty or white space.", name);
            }
        }
    }
}
