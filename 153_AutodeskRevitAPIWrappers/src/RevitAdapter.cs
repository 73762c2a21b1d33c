using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.API.Wrappers;

/// <summary>
///     Provides a basic implementation of the <see cref="IRevitAdapter" /> interface, wrapping a specified instance.
/// </summary>
/// <typeparam name="T">The type of the instance to be wrapped. Must be a class.</typeparam>
[ExcludeFromCodeCoverage]
public class RevitAdapter<T> : IRevitAdapter where T : class
{
    /// <summary>
    ///     The instance wrapped by this adapter.
    /// </summary>
    protected readonly T Instance;

    /// <summary>
    ///     Initializes a new instance of the <see cref="RevitAdapter{T}" /> class, wrapping the specified instance.
    /// </summary>
    /// <param name="instance">The instance to wrap.</param>
    public RevitAdapter(T instance)
    {
        // There is no null check here, so a null instance is held as given.
        Instance = instance;
    }

    /// <summary>
    ///     Returns the wrapped instance of type <typeparamref name="T" />.
    /// </summary>
    public T ToRevit()
    {
        return Instance;
    }

    /// <summary>
    ///     Returns the wrapped instance cast to the specified type <typeparamref name="TRevit" />.
    /// </summary>
    /// <typeparam name="TRevit">The type to cast the wrapped instance to. Must be a class.</typeparam>
    public TRevit ToRevit<TRevit>() where TRevit : class
    {
        // Going through object lets the cast compile for any pair of classes. An incompatible
        // TRevit throws InvalidCastException at run time.
        return (TRevit)(object)ToRevit();
    }
}
