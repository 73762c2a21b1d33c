/*
 * Resolves T with GetRequiredService inside its own scope, throwing if T is unregistered, and
 * passes false so the held object is left for the scope to dispose.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Microsoft.Extensions.DependencyInjection;

namespace Autodesk.Revit.Addin.Support;

[ExcludeFromCodeCoverage]
public sealed class ScopedRequiredObject<T> : IScopedObject<T>
{
    private readonly ScopedObjectImpl<T> _impl;

    public ScopedRequiredObject(IServiceProvider provider, params Func<IServiceProvider, IDisposable>[] args)
    {
        _impl = new(provider, serviceProvider => serviceProvider.GetRequiredService<T>(), false, args);
    }

    public T Object => _impl.Object;

    public void Dispose()
    {
        _impl.Dispose();
    }
}
