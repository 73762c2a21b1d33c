using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Addin.MEPSizingCalculator;

/// <summary>
/// Base class for views over Revit elements of a specified type.
/// </summary>
public abstract class RevitElementView : INotifyPropertyChanged, IDisposable
{
    /// <summary>
    /// The guard makes a second Dispose a no-op, so the context unregisters the view only once.
    /// </summary>
    bool _disposed;

    internal abstract void OnDocumentChanged(ICollection<ElementId> modifiedIds);

    /// <summary>
    /// The <see cref="RevitDocumentContext"/> that provides us a reference to the document.
    /// </summary>
    public RevitDocumentContext Context { get; }

    protected RevitElementView(RevitDocumentContext context)
    {
        // Registration happens in the base constructor, before derived fields are set. A dispatch
        // that arrives during construction would reach a half-built view.
        Context = context;
        Context.Register(this);
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    protected void OnPropertyChanged([CallerMemberName] string? name = null)
        => PropertyChanged?.Invoke(this, new(name));

    protected bool SetProperty<TVal>(ref TVal field, TVal value, [CallerMemberName] string? name = null)
    {
        // Default equality is used. For reference types such as SizeConstraint, a newly built but
        // equal-looking value still counts as a change unless that type overrides Equals.
        if (EqualityComparer<TVal>.Default.Equals(field, value)) return false;
        field = value;
        OnPropertyChanged(name);
        return true;
    }

    public virtual void Dispose()
    {
        if (_disposed) return;
        _disposed = true;
        Context.Unregister(this);
    }
}
