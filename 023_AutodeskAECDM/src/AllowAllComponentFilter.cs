using Autodesk.AECDM.ComponentProvider.Abstractions;

namespace Autodesk.AECDM;

/// <summary>
/// A filter that allows all component providers without any conditions.
/// </summary>
public sealed class AllowAllComponentFilter : IComponentProviderFilter
{
    /// <summary>
    /// Determines whether the specified component provider is allowed.
    /// </summary>
    /// <typeparam name="TSource">The type of source element.</typeparam>
    /// <param name="provider">The component provider to check.</param>
    /// <returns>Always returns <see langword="true"/>.</returns>
    public bool IsAllowed<TSource>(IComponentProvider<TSource> provider)
    {
        // Every provider passes, so no component provider is filtered out.
        return true;
    }
}
