/*
 * Base for views that keep properties in step with a Revit document. The constructor registers the
 * view with its RevitDocumentContext, which passes document changes through the explicit
 * IElementView method to the subclass's OnDocumentChanged. SetProperty assigns a value and raises
 * PropertyChanged only on a real change, and Dispose unregisters the view once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext.ElementViews
{
  /// <summary>
  /// Abstract base for Revit-backed views.
  /// Registers itself with its owning RevitDocumentContext on construction
  /// so document-change events are forwarded automatically,
  /// and unregisters on Dispose to prevent stale references.
  /// </summary>
  public abstract class RevitElementView : IElementView, INotifyPropertyChanged, IDisposable
  {
    private bool _disposed;

    public RevitDocumentContext Context { get; }

    protected RevitElementView(RevitDocumentContext context)
    {
      Context = context;
      Context.Register(this);
    }

    void IElementView.OnDocumentChanged(ICollection<ElementId> modifiedIds)
        => OnDocumentChanged(modifiedIds);

    internal abstract void OnDocumentChanged(ICollection<ElementId> modifiedIds);

    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged([CallerMemberName] string name = null)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

    protected bool SetProperty<T>(ref T field, T value,
      [CallerMemberName] string name = null)
    {
      // An equal value returns false without raising an event, so setting the same value again
      // does not notify bound listeners.
      if (EqualityComparer<T>.Default.Equals(field, value)) return false;
      field = value;
      OnPropertyChanged(name);
      return true;
    }

    public virtual void Dispose()
    {
      // The flag makes repeated Dispose calls unregister only once.
      if (_disposed) return;
      _disposed = true;
      Context.Unregister(this);
    }
  }
}
