// Stand-in for the host's collaboration sign-in calls: NativeExceptionHelper, which maps a native exception name to the managed exception to throw.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.ExceptionHelper
{
    public sealed class NativeExceptionHelper : IDisposable
    {
        public NativeExceptionHelper(KeyValuePair<string, Exception> mapping)
        {
            NativeName = mapping.Key;
            Exception = mapping.Value;
        }

        public string NativeName { get; }

        public Exception Exception { get; }

        public void Dispose()
        {
        }
    }
}
