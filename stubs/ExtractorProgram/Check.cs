// Stand-in for the model extractor program's libraries: Check, argument checks.
using System;

namespace Autodesk.ExtractorUtility
{
    public static class Check
    {
        public static void IsNotNull(object value, string name)
        {
            if (value == null) throw new ArgumentNullException(name);
        }

        public static void IsNotNullOrWhitespace(string value, string name)
        {
            if (string.IsNullOrWhiteSpace(value)) throw new ArgumentException("The value is empty.", name);
        }

        public static void IsFalse(bool value, string name)
        {
            if (value) throw new ArgumentException("The value must be false.", name);
        }
    }
}
