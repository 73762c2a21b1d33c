/*
 * Wraps a Revit element so WPF bindings can read and write its built-in parameters by
 * BuiltInParameter index, through four typed sub-wrappers for double, yes/no, ElementId and
 * integer values. The constructor starts a Transaction on the element's document. Each setter
 * writes only when the new value differs from the stored one, and only while that transaction's
 * status is Started. After a write, the setter raises a change notification on its sub-wrapper and
 * "Item[]" on the outer wrapper. BatchCommits commits the open transaction and at once starts
 * another, so edits group into successive batches under one transaction name.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;

namespace EnergyAnalysis.Dialogs.EnergySettings.Util;

public class ElementWrapper<T> : INotifyPropertyChanged
    where T : Element
{
    /// <summary>
    /// Element whose parameters are read and written; its Document also hosts every transaction
    /// this wrapper starts.
    /// </summary>
    public readonly T Element;
    /// <summary>
    /// Name given to each transaction this wrapper starts, in the constructor, BatchCommits and
    /// ReStartBatch alike.
    /// </summary>
    private readonly string _transactionString;
    /// <summary>
    /// Each sub-wrapper keeps a back reference to this wrapper. Bindings use a sub-wrapper as
    /// Source with a path like "[NAME]", choosing the one whose indexer type matches the
    /// parameter's storage.
    /// </summary>
    public ElementDoubleWrapper DoubleParam;
    public ElementBoolWrapper BoolParam;
    public ElementIdWrapper ElementIdParam;
    public ElementIntWrapper IntParam;

    /// <summary>
    /// Active transaction; TryTransaction checks its status, so once it is committed and not
    /// replaced, later edits are skipped.
    /// </summary>
    public Transaction TransactionBatch;

    public ElementWrapper(T element, string transactionString = "dialog transaction")
    {
        Element = element;
        DoubleParam = new (this);
        BoolParam = new (this);
        ElementIdParam = new (this);
        IntParam = new (this);
        _transactionString = transactionString;
        // Starting the first batch here lets the wrapper accept edits as soon as it is
        // constructed.
        ReStartBatch();
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// Sub-wrappers call this with "Item[]", the name WPF uses for indexer changes, so bindings on
    /// this wrapper's indexers re-read their values.
    /// </summary>
    protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public void BatchCommits()
    {
        // A new transaction is started right after the commit; otherwise the Started check in
        // TryTransaction would skip every later edit.
        TransactionBatch.Commit();
        TransactionBatch = new Transaction(Element.Document, _transactionString);
        TransactionBatch.Start();
    }

    public void ReStartBatch()
    {
        TransactionBatch = new Transaction(Element.Document, _transactionString);
        TransactionBatch.Start();
    }

    public void TryTransaction(Action action)
    {
        try
        {
            // When the batch is not Started, the action is skipped with no error, so the setter
            // changes nothing and raises no notification.
            if (TransactionBatch.GetStatus() == TransactionStatus.Started) action.Invoke();
        }
        catch(Exception e)
        {
            // The error is reported as a debug warning and then rethrown unchanged, so the caller
            // still sees the failure.
            Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn($"unexpected error: {e.Message}", "Sam Example", "2025-08-22");
            throw;
        }
    }

    /// <summary>
    /// Gives direct access to the Parameter object for callers that need more than the typed
    /// indexers.
    /// </summary>
    public Parameter this[BuiltInParameter index] => Element.get_Parameter(index);
    
    public class ElementDoubleWrapper(ElementWrapper<T> outer) : INotifyPropertyChanged
    {
        public readonly ElementWrapper<T> outer = outer;

        public event PropertyChangedEventHandler? PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            // Notifies this sub-wrapper and the outer wrapper, since bindings may use either one
            // as their source.
            outer.OnPropertyChanged($"Item[]");
        }

        public double this[BuiltInParameter index]
        { 
            get => outer.Element.get_Parameter(index).AsDouble(); 
            set
            {
                // Comparing first skips a write and its notifications when a binding pushes back
                // the value it just read.
                if (value != outer.Element.get_Parameter(index).AsDouble())
                    outer.TryTransaction(() =>
                    {
                        outer.Element.get_Parameter(index).Set(value);
                        OnPropertyChanged();
                    });
            }
        }
    }

    public class ElementBoolWrapper(ElementWrapper<T> outer) : INotifyPropertyChanged
    {
        public readonly ElementWrapper<T> outer = outer;

        public event PropertyChangedEventHandler? PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            outer.OnPropertyChanged($"Item[]");
        }

        private bool AsBool(BuiltInParameter index)
        {
            // Revit stores yes/no parameters as integers; only 1 reads as true, so a stored 2
            // reads as false.
            return outer.Element.get_Parameter(index).AsInteger() == 1;
        }

        public bool this[BuiltInParameter index]
        {
            get => AsBool(index);
            set
            {
                if (value != AsBool(index))
                    outer.TryTransaction(() =>
                    {
                        // Writes true as 1 and false as 0, the two values AsBool distinguishes.
                        outer.Element.get_Parameter(index).Set(value? 1 : 0);
                        OnPropertyChanged();
                    });
            }
        }
    }

    public class ElementIdWrapper(ElementWrapper<T> outer) : INotifyPropertyChanged
    {
        public readonly ElementWrapper<T> outer = outer;

        public event PropertyChangedEventHandler? PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            outer.OnPropertyChanged($"Item[]");
        }

        public ElementId this[BuiltInParameter index]
        {
            get => outer.Element.get_Parameter(index).AsElementId(); 
            set
            {
                if (value != outer.Element.get_Parameter(index).AsElementId())
                    outer.TryTransaction(() =>
                    {
                        outer.Element.get_Parameter(index).Set(value);
                        OnPropertyChanged();
                    });
            }
        }
    }

    public class ElementIntWrapper(ElementWrapper<T> outer) : INotifyPropertyChanged
    {
        public readonly ElementWrapper<T> outer = outer;

        public event PropertyChangedEventHandler? PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            outer.OnPropertyChanged($"Item[]");
        }

        public int this[BuiltInParameter index]
        {
            get => outer.Element.get_Parameter(index).AsInteger();
            set
            {
                // For example, if the stored value is 3 and the binding sets 3, nothing is
                // written; setting 4 writes inside the active batch.
                if (value != outer.Element.get_Parameter(index).AsInteger())
                    outer.TryTransaction(() =>
                    {
                        outer.Element.get_Parameter(index).Set(value);
                        OnPropertyChanged();
                    });
            }
        }
    }
}
