/*
 * Connects issue creation in the web page to the shared implementation. The page registers two
 * JavaScript callbacks through the setters, and each is wrapped by the callback factory. When the
 * shared implementation reports a CreateIssueStatus change, the status-changed callback fires with
 * no arguments. The completed callback is fired through RaiseCreateIssueCompleted with the
 * result's text. Dispose clears both callbacks, so later raises do nothing.
 */
using Autodesk.Extensions;
using Autodesk.Revit.Issues.Management.Browsing.WebOnDesktop.Controls;
using Autodesk.Revit.Issues.Management.Extensions;
using Autodesk.Revit.Issues.Management.IssueCreation;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.Issues.Management.Browsing.WV2;

/// <summary>
/// Provides functionality related to issue creation.
/// </summary>
[ClassInterface(ClassInterfaceType.AutoDual)]
[ComVisible(true)]
public sealed class CreateIssueHostObject : ICreateIssueHostObject
{
    #region State

    /// <summary>
    /// Wraps the raw script objects that the page passes to the two setters.
    /// </summary>
    private readonly IWebBrowserCallbackFactory _callbackFactory;
    private readonly ISharedHostObjectImpl _impl;
    /// <summary>
    /// Stays null until the page registers a callback. Replacing or clearing it always disposes the
    /// previous wrapper.
    /// </summary>
    private IJavaScriptCallback? _changedCallback;
    private IJavaScriptCallback? _completedCallback;

    #endregion

    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="CreateIssueHostObject"/> class.
    /// </summary>
    /// <param name="impl">The shared implementation.</param>
    /// <param name="callbackFactory">The callback factory.</param>
    public CreateIssueHostObject(ISharedHostObjectImpl impl, IWebBrowserCallbackFactory callbackFactory)
    {
        Check.IsNotNull(impl, nameof(impl));
        Check.IsNotNull(callbackFactory, nameof(callbackFactory));
        _impl = impl;
        _callbackFactory = callbackFactory;
        // Status changes start arriving immediately, but they reach the page only after a callback
        // is set.
        _impl.PropertyChanged += ImplPropertyChanged;
    }

    /// <summary>
    /// Cleans up the resources.
    /// </summary>
    public void Dispose()
    {
        // Passing null disposes each current wrapper and leaves the field empty.
        SetCreateIssueCompletedCallback(null);
        SetCreateIssueStatusChangedCallback(null);
    }

    #endregion


    #region ICreateIssueHostObject

    /// <inheritdoc/>
    public bool CanRaiseCreateIssueCompleted
    {
        // Both conditions are needed: a registered wrapper can stop being executable once its
        // script side is gone.
        get => _completedCallback is not null && _completedCallback.CanExecute;
    }

    /// <inheritdoc/>
    public void RaiseCreateIssueCompleted(IssueCreationResult result)
    {
        try
        {
            if (CanRaiseCreateIssueCompleted)
            {
                // ExecuteAsync is not awaited, so only exceptions thrown before its first await
                // are caught here. Example: a result value travels to the page as its enum name
                // string.
                _completedCallback!.ExecuteAsync([result.ToString()]);
            }
        }
        catch (InvalidOperationException)
        {
            // Callback is disposed and can no longer be executed.
        }
    }

    /// <inheritdoc/>
    public string CreateIssueStatus => _impl.CreateIssueStatus;

    /// <inheritdoc/>
    public void CreateIssue(string newIssueAttributesData)
    {
        _impl.CreateIssue(newIssueAttributesData);
    }

    /// <summary>
    /// Only the CreateIssueStatus name is acted on. Other property names from the shared
    /// implementation are ignored.
    /// </summary>
    private void ImplPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        Check.IsNotNull(e, nameof(e));

        if (e.PropertyName == nameof(ISharedHostObjectImpl.CreateIssueStatus))
        {
            RaiseCreateIssueStatusChanged();
        }
    }

    private void RaiseCreateIssueStatusChanged()
    {
        try
        {
            if (_changedCallback is not null && _changedCallback.CanExecute)
            {
                // Carries no data. The page can read the new value through CreateIssueStatus.
                _changedCallback.ExecuteAsync([]);
            }
        }
        catch (InvalidOperationException) // disposed
        {
            // Callback is disposed and can no longer be executed.
        }
    }

    /// <inheritdoc/>
    public void SetCreateIssueStatusChangedCallback(object? callback)
    {
        // Disposing first ensures each slot holds at most one live wrapper.
        _changedCallback?.Dispose();
        _changedCallback = callback != null ? _callbackFactory.CreateJavaScriptCallback(callback) : null;
    }

    /// <inheritdoc/>
    public void SetCreateIssueCompletedCallback(object? callback)
    {
        _completedCallback?.Dispose();
        _completedCallback = callback != null ? _callbackFactory.CreateJavaScriptCallback(callback) : null;
    }
    #endregion
}
