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

        public static void IsNotEqual<T>(T value, T other, [CallerArgumentExpression(nameof(value))] string name = null)
        {
            if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(value, other))
            {
                throw new ArgumentException("Value cannot be " + other + ".", name);
            }
        }

        public static void IsTrue(bool value, [CallerArgumentExpression(nameof(value))] string name = null)
        {
            if (!value)
            {
                throw new ArgumentException("Condition must be true.", name);
            }
        }

        public static void IsFalse(bool value, [CallerArgumentExpression(nameof(value))] string name = null)
        {
            if (value)
            {
                throw new ArgumentException("Condition must be false.", name);
            }
        }

        public static void IsPositive(int value, [CallerArgumentExpression(nameof(value))] string name = null)
        {
            if (value <= 0)
            {
                throw new ArgumentOutOfRangeException(name, value, "Value must be positive.");
            }
        }

        /// <summary>The value itself, so a guard can sit in an assignment.</summary>
        public static T IsNotNull<T>(this T value, [CallerArgumentExpression(nameof(value))] string name = null)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
            return value;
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
