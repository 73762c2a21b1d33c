using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace Autodesk.Bim360.Revit.Addin.Support.Toolkit.CommunityToolkit.Mvvm;

/// <summary>
/// Helpers for <see cref="System.ArgumentNullException"/>.
/// </summary>
internal sealed class ArgumentNullException
{
    /// <summary>
    /// Throws an <see cref="System.ArgumentNullException"/> if <paramref name="argument"/> is <see langword="null"/>.
    /// </summary>
    /// <param name="argument">The reference type argument to validate as non-null.</param>
    /// <param name="paramName">The name of the parameter with which <paramref name="argument"/> corresponds.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ThrowIfNull([NotNull] object? argument, [CallerArgumentExpression(nameof(argument))] string? paramName = null)
    {
        // `is null` bypasses any overloaded equality operator on the argument's type.
        if (argument is null)
        {
            // The throw lives in a separate method so this one stays small enough to inline.
            Throw(paramName);
        }
    }

    /// <inheritdoc cref="ThrowIfNull(object?, string?)"/>
    [DoesNotReturn]
    private static void Throw(string? paramName)
    {
        // Fully qualified because this class's own name hides System.ArgumentNullException inside
        // this namespace.
        throw new System.ArgumentNullException(paramName);
    }

    /// <summary>
    /// Special methods to verify arguments for type parameters.
    /// </summary>
    /// <typeparam name="T">The type of the value to validate.</typeparam>
    public static class For<T>
    {
        /// <summary>
        /// Throws an <see cref="System.ArgumentNullException"/> if <paramref name="argument"/> is <see langword="null"/>.
        /// </summary>
        /// <param name="argument">The reference type argument to validate as non-null.</param>
        /// <param name="paramName">The name of the parameter with which <paramref name="argument"/> corresponds.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ThrowIfNull([NotNull] T? argument, [CallerArgumentExpression(nameof(argument))] string? paramName = null)
        {
            // For a non-nullable value type T this is never true, so it never throws. A
            // Nullable<T> without a value does count as null.
            if (argument is null)
            {
                Throw(paramName);
            }
        }
    }
}
