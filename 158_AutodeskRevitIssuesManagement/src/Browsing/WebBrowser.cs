#nullable enable

using Autodesk.Extensions;
using Autodesk.Revit.Issues.Management.Browsing.WV2;
using Microsoft.Extensions.DependencyInjection;

namespace Autodesk.Revit.Issues.Management.Browsing;


/// <summary>
/// Provides the base implementation for the model and issue web control classes.
/// </summary>
public class WebBrowser<TBrowser> : IWebBrowser, IDisposable where TBrowser : class, IWebBrowserControl
{
    #region State

    private readonly IServiceProvider _serviceProvider;
    /// <summary>
    /// While either flag is set, public Reload calls are ignored; both are cleared only when a
    /// navigation completes.
    /// </summary>
    private bool _reloading;
    private bool _navigating;
    private IServiceScope? _currentNavScope;
    #endregion

    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="WebBrowser{TBrowser}"/> class.
    /// </summary>
    /// <param name="browserControl">The browser control.</param>
    /// <param name="serviceProvider">The DI service provider.</param>
    protected WebBrowser(TBrowser browserControl,IServiceProvider serviceProvider)
    {
        Check.IsNotNull(browserControl, nameof(browserControl));
        Check.IsNotNull(serviceProvider, nameof(serviceProvider));

        BrowserControl = browserControl;
        _serviceProvider = serviceProvider;
        // This subscription is what clears both flags; without it, Reload would stay blocked after
        // the first navigation.
        BrowserControl.NavigationCompleted += BrowserControlNavigationCompleted;
    }

    /// <inheritdoc/>
    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Called during the Dispose operation to allow subclasses to perform additional tasks.
    /// </summary>
    /// <param name="disposing">Whether we're disposing.</param>
    /// <remarks>When disposing is false, you must not reference any managed objects.</remarks>
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Disposing the current scope releases the host-object services created for the last
            // navigation.
            _currentNavScope?.Dispose();
        }
    }

    #endregion

    #region Properties

    private TBrowser BrowserControl { get;  }

    #endregion

    #region Methods

    /// <summary>
    /// Changes the contents of the web browser to the specified file name and ensures a forced reload is called.
    /// </summary>
    /// <param name="address">The address to navigate to.</param>
    /// <param name="hostObjectProvider">The hostObjectProvider.</param>
    /// <param name="force">If the reload needs to be forced true else false. </param>

    protected void SetAddress(string address, Func<IServiceProvider, IReadOnlyDictionary<string, object>> hostObjectProvider, bool force = false)
    {
        Check.IsNotNull(address, nameof(address));
        Check.IsNotNull(hostObjectProvider, nameof(hostObjectProvider));

        // A forced call to the address already shown both re-navigates and reloads, so host
        // objects are replaced before the page reloads.
        bool alreadyThere = BrowserControl.ActualSource == address;
        if (force || !alreadyThere)
        {
            SetAddressImpl(address, hostObjectProvider);
        }

        if(force && alreadyThere)
        {
            // Force reload if already there.
            ReloadImpl();
        }
    }

    private void SetAddressImpl(string address, Func<IServiceProvider, IReadOnlyDictionary<string, object>> hostObjectProvider)
    {
        _navigating = true;

        // The previous scope is disposed before the new one is created, so each navigation gets
        // fresh scoped services and old host objects are released.
        _currentNavScope?.Dispose();
        _currentNavScope = _serviceProvider.CreateScope();

        // Host objects must be set before the address changes so they exist when the new page's
        // scripts run.
        BrowserControl.SetHostObjects(hostObjectProvider.Invoke(_currentNavScope.ServiceProvider));

        BrowserControl.Address = address;
    }



    private bool BrowserAddressIsValid
    {
        get
        {
            bool initialized = BrowserControl.BrowserInitialized;
            bool hasNavigated = BrowserControl.Address != null;
            // The blank page counts as not loaded, so Reload and Unload do nothing after
            // unloading.
            bool isBlank = BrowserControl.Address == Constants.BlankUri;
            return initialized && hasNavigated && !isBlank;
        }
    }

    /// <summary>
    /// Reloads the contcents of the web browser to the previously navigated source, only if not currently reloading or navigating.
    /// </summary>
    public void Reload()
    {
        if (_reloading || _navigating)
        {
            return;
        }

        ReloadImpl();
    }

    /// <summary>
    /// Unlike Reload, this path skips the in-progress check, so forced navigation can reload while
    /// a navigation is pending.
    /// </summary>
    private void ReloadImpl()
    {
        // Only reload when the browser holds a real address.
        if (BrowserAddressIsValid)
        {
            _reloading = true;
            OnReloading();
            // If the control reports it did not start a reload, the flag is cleared here, since no
            // completion event will arrive to clear it.
            if (!BrowserControl.Reload())
            {
                _reloading = false;
            }
        }
    }

    /// <summary>
    /// Called when the loading event on the control is fired.
    /// </summary>
    private void BrowserControlNavigationCompleted(object? sender, EventArgs e)
    {
        _reloading = false;
        _navigating = false;
    }

    /// <summary>
    /// Navigates the browser control to the blank page, releasing the host objects.
    /// </summary>
    public void Unload()
    {
        // Unloading goes through the same navigation path with an empty host-object map, disposing
        // the current scope.
        if (BrowserAddressIsValid)
        {
            SetAddressImpl(Constants.BlankUri, _ => new Dictionary<string, object>());
        }
    }

    #endregion

    /// <inheritdoc/>
    public event EventHandler? Reloading;

    /// <inheritdoc/>
    public event EventHandler? NavigationStarting
    {
        // Handlers are attached directly to the control's event, so they see its events and sender
        // unchanged.
        add => BrowserControl.NavigationStarting += value;
        remove => BrowserControl.NavigationStarting -= value;
    }

    /// <summary>
    /// Raises the <see cref="Reloading"/> event.
    /// </summary>
    protected virtual void OnReloading()
    {
        Reloading?.Invoke(this, EventArgs.Empty);
    }
}
