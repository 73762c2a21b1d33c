/*
 * Argument guard helpers that throw ArgumentException or ArgumentNullException when a check fails
 * and otherwise return the input, so a check can sit inline in an assignment.
 * CallerArgumentExpression fills paramName with the caller's argument text, so callers normally
 * leave it out.
 */
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.Issues.Management;

public static class Ensure
{
    /// <summary>
    /// Passes only when input is null; any non-null value, including a value type's default,
    /// throws.
    /// </summary>
    public static T IsNull<T>(T input, [CallerArgumentExpression("input")] string? paramName = null)
    {
        if (input is not null) throw new ArgumentException("Argument is expected to be null");
        return input;
    }

    public static T IsNotNull<T>([DisallowNull][NotNull] T input, [CallerArgumentExpression("input")] string? paramName = null)
    {
        ArgumentNullException.ThrowIfNull(input, paramName);
        return input;
    }

    public static string IsNotNullOrWhiteSpace(string input, [CallerArgumentExpression("input")] string? paramName = null)
    {
        if (string.IsNullOrWhiteSpace(input))
        {
            throw new ArgumentException("String must not be null or whitespace",
                paramName);
        }

        return input;
    }

    public static T IsNotEmpty<T>([DisallowNull][NotNull] T input, [CallerArgumentExpression("input")] string? paramName = null)
        where T : ICollection
    {
        // The null check reports the name input, while the empty check below reports the caller's
        // expression.
        IsNotNull(input, nameof(input));
        if (input.Count == 0)
        {
            throw new ArgumentException("Collection must not be empty",
                paramName);
        }

        return input;
    }

    /// <summary>
    /// Overload for read-only lists, which need not implement the non-generic ICollection the
    /// overload above requires.
    /// </summary>
    public static IReadOnlyList<T> IsNotEmpty<T>(IReadOnlyList<T> input, [CallerArgumentExpression("input")] string? paramName = null)
    {
        IsNotNull(input, nameof(input));
        if (input.Count == 0)
        {
            throw new ArgumentException("Collection must not be empty",
                paramName);
        }

        return input;
    }

    /// <summary>
    /// Calls expected.Equals(value), so a null value against a non-null expected fails; the message
    /// embeds expected's text, e.g. Value is not equal to 5.
    /// </summary>
    public static void IsEqual<T>(T value, [DisallowNull] T expected, [CallerArgumentExpression("value")] string? paramName = null)
        where T : IEquatable<T>
    {
        IsNotNull(expected, nameof(expected));
        var result = expected.Equals(value);
        if (!result)
        {
            throw new ArgumentException($"Value is not equal to {expected}.", paramName);
        }
    }
}
