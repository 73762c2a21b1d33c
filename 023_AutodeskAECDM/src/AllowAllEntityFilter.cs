using Autodesk.AECDM.TraversalAPI.Abstractions;

namespace Autodesk.AECDM;

/// <summary>
/// A filter that allows all entity providers without any conditions.
/// </summary>
public sealed class AllowAllEntityFilter : IEntityProviderFilter
{
    /// <summary>
    /// Determines whether the specified entity provider is allowed.
    /// </summary>
    /// <typeparam name="TSource">The type of source object.</typeparam>
    /// <param name="provider">The entity provider to check.</param>
    /// <returns>Always returns <see langword="true"/>.</returns>
    public bool IsAllowed<TSource>(IEntityProvider<TSource> provider)
    {
        // Every provider passes, so no entity provider is filtered out.
        return true;
    }
}
