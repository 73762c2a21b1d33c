/*
 * Creates a service scope from the provider, builds the extra disposables and then the held object
 * from that scope, and exposes the object until disposal. Dispose acts once. If asked to, it
 * disposes the held object when that object is IDisposable. It then disposes the scope and then
 * each extra in creation order.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using Autodesk.Extensions;

using Microsoft.Extensions.DependencyInjection;

namespace Autodesk.Revit.Addin.Support;

public class ScopedObjectImpl<T> : IScopedObject<T>
{
    private readonly IDisposable[] _args;
    private readonly bool _disposeObject;
    private readonly T _heldObject;
    private bool _disposed;

    public ScopedObjectImpl(IServiceProvider provider, Func<IServiceProvider, T> objectGeneratorFunc, bool disposeObject,
        params Func<IServiceProvider, IDisposable>[] extraGeneratorFuncs)
    {
        Check.IsNotNull(provider);
        Scope = provider.CreateScope();
        // The extras are built before the held object, so anything they set up in the scope exists
        // when the generator runs.
        _args = extraGeneratorFuncs.Select(func => func(Scope.ServiceProvider)).ToArray();
        _heldObject = objectGeneratorFunc(Scope.ServiceProvider);
        _disposeObject = disposeObject;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    public T Object
    {
        get
        {
            if (_disposed)
            {
                // The object is refused after disposal, even when it was not itself disposed.
                throw new ObjectDisposedException(nameof(ScopedObjectImpl<>), "Cannot access a disposed object");
            }

            return _heldObject;
        }
    }

    private IServiceScope Scope { get; }

    [ExcludeFromCodeCoverage]
    protected virtual void Dispose(bool disposing)
    {
        if (!disposing || _disposed)
        {
            return;
        }

        // Set first so a second Dispose call returns at the check above.
        _disposed = true;
        // Callers pass false for objects resolved from the scope itself, since the scope disposes
        // the disposable services it created.
        if (_disposeObject)
        {
            (_heldObject as IDisposable)?.Dispose();
        }

        Scope.Dispose();
        foreach (var arg in _args)
        {
            arg.Dispose();
        }
    }
}
