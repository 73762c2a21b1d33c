/*
 * Keeps at most one open browser dialog per host-object type. Launch creates the dialog and
 * registers it under the runtime type of the settings' single DialogHostObject value. It then
 * shows the dialog modally on the resolved dispatcher and removes the entry once ShowDialog
 * returns. Close finds the dialog by the type of the given object, removes it and closes it on the
 * dispatcher.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using Autodesk.Extensions;
using Autodesk.Revit.Issues.Management.Browsing;
using Autodesk.Revit.Issues.Management.Helpers;

namespace Autodesk.Revit.Issues.Management.UI;

public class BrowserDialogLookup : IBrowserDialogLookup
{
    private readonly IBrowserDialogFactory _dialogFactory;
    private readonly IDispatcherProvider _dispatcherProvider;
    /// <summary>
    /// Keyed by type, not instance: two different host objects of the same type count as the same
    /// dialog.
    /// </summary>
    private readonly ConcurrentDictionary<Type, IBrowserDialog> _openDialogs;

    public BrowserDialogLookup(IBrowserDialogFactory dialogFactory, IDispatcherProvider dispatcherProvider)
    {
        _dialogFactory = dialogFactory;
        _dispatcherProvider = dispatcherProvider;
        _openDialogs = new ConcurrentDictionary<Type, IBrowserDialog>();
    }

    public void Close(object hostObject)
    {
        var key = GetKeyForLookup(hostObject);

        var dispatcher = _dispatcherProvider.ResolveDispatcher();

        if (_openDialogs.TryRemove(key, out var dialog))
        {
            dispatcher.Invoke(() => dialog.Close());
        }
    }

    public void Launch(IBrowserDialogSettings dialogSettings)
    {
        Check.IsNotNull(dialogSettings, nameof(dialogSettings));

        var dialog = _dialogFactory.Create(dialogSettings);
        // Single throws if no value, or more than one value, is a DialogHostObject, and by then
        // the dialog window has already been created.
        var key = GetKeyForLookup(dialogSettings.DialogHostObjects.Single(x => x.Value is DialogHostObject).Value);
        var dispatcher = _dispatcherProvider.ResolveDispatcher();

        // TryAdd fails while a dialog with the same key is still registered, which leads to the
        // ArgumentException below.
        if (_openDialogs.TryAdd(key, dialog))
        {
            // Invoke blocks until the modal dialog closes, so Launch does not return while the
            // dialog is open.
            dispatcher.Invoke(() =>
            {
                dialog.ShowDialog();
                _openDialogs.TryRemove(key, out _);
            });
        }
        else
        {
            throw new ArgumentException($"A dialog for the provided host object {key} already exists.", nameof(dialogSettings));
        }
    }

    /// <summary>
    /// A null host object throws NullReferenceException here.
    /// </summary>
    private static Type GetKeyForLookup(object hostObject) => hostObject.GetType();
}
