/*
 * Converts between doubles and the text values of graph nodes, treating booleans as 1 and 0. For
 * example, ToNodeValue(2.6, Integer) gives "3", FromString("True") gives 1.0, and unparsable text
 * gives NaN.
 */
namespace GenerativeDesignServer.Util;

public static class DoubleExtensions
{
    public static string ToNodeValue(this double value, StudyVariableValueType valueType)
    {
        return valueType switch
        {
            StudyVariableValueType.Integer => Math.Round(value).ToString("F0"),
            StudyVariableValueType.Boolean => Math.Round(value) > 0.5 ? "True" : "False",
            _ => value.ToString()
        };
    }

    public static double FromObject(object? ob) => ob switch
    {
        double d => d,
        string s => FromString(s),
        _ => double.NaN,
    };

    public static double FromString(string? source)
    {
        return source switch
        {
            not null when bool.TryParse(source, out var b) => b ? 1.0 : 0.0,
            not null when double.TryParse(source, out var res) => res,
            _ => double.NaN
        };
    }
}
