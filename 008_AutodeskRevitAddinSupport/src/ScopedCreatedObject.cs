/*
 * Holds an object built with Create<T> inside its own service scope, plus extra disposables, and
 * passes true so disposing this wrapper also disposes that object.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Autodesk.Extensions;

namespace Autodesk.Revit.Addin.Support;

[ExcludeFromCodeCoverage]
public sealed class ScopedCreatedObject<T> : IScopedObject<T>
{
    private readonly ScopedObjectImpl<T> _impl;

    public ScopedCreatedObject(IServiceProvider provider, params Func<IServiceProvider, IDisposable>[] args)
    {
        _impl = new(provider, serviceProvider => serviceProvider.Create<T>(), true, args);
    }

    public T Object => _impl.Object;

    public void Dispose()
    {
        _impl.Dispose();
    }
}
