/*
 * Pairs an object with a disposable scope; disposing the pair ends that object's scope.
 */
using System;

namespace Autodesk.Revit.Addin.Support
{
    public interface IScopedObject<out T> : IDisposable
    {
        T Object { get; }
    }
}
