/*
 * Parses JSON text into a typed value and reports failure through the return value instead of
 * throwing.
 */
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

namespace GenerativeDesignServer.Util;
public static class Json
{
    public static bool TryInto<T>(this string data, [NotNullWhen(true)] out T? result)
    {
        try
        {
            result = JsonConvert.DeserializeObject<T>(data);
            // Text that deserializes to null, such as the JSON literal null, also reports false.
            return result is not null;
        }
        catch
        {
            // just return the default if the parsing failed
        }

        result = default;
        return false;
    }
}
