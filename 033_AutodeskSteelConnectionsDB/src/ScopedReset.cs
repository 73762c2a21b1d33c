using System;

namespace Autodesk.SteelConnectionsDB {
  // scoped value that resets to a variable that has one value that changes within a scope
  internal class ScopedReset<T> : IDisposable {
    /// <summary>
    /// Sets a value when constructed and puts the original back on Dispose, so it is meant to be
    /// used in a using block.
    /// </summary>
    T _originalValue;
    Action<T> _setter;

    /// <summary>      
    /// Creates a scoped reset value - the value is a variable whose value changes in the scope -and resets to to it's current value using a args values getter and setter.
    /// </summary>
    public ScopedReset(Func<T> getter, Action<T> setter, T newValue) {
      // The getter is read before the setter runs, so the value saved is the one from before the
      // scope.
      _originalValue = getter();
      setter(newValue);
      _setter = setter;
    }

    /// <summary>      
    /// Creates a scoped reset value - the value is a variable whose value changes in the scope -and resets to to it's current value using the args arguments.
    /// </summary>
    public ScopedReset(T originalValue, Action<T> setter, T newValue) {
      // The caller supplies the value to restore; the setter's current value is never read.
      _originalValue = originalValue;
      setter(newValue);
      _setter = setter;
    }

    public void Dispose() {
      // Dispose does not guard against running twice; a second call sets the original value again.
      _setter(_originalValue);
    }
  }
}
