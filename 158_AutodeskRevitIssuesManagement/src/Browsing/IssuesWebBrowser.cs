/*
 * Hosts the issues web applications in one browser control and switches it between the main,
 * picking and creating pages. Each Load method passes SetAddress three things: an address from its
 * options object, a factory that builds from a service provider the named host objects exposed to
 * that page, and a reload flag. The main page's pane host object gets a handler that re-raises its
 * load completion through this class's own event. The mode changer waits on that event before it
 * talks to the loaded pane. The TryGet methods look host objects up on the control by the same
 * names the factories register.
 */
using Autodesk.Extensions;
using Autodesk.Revit.Issues.Management.Browsing.WV2;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.Issues.Management.Browsing
{
    /// <summary>
    /// Used to host the Issues Web Applications.
    /// </summary>
    public class IssuesWebBrowser : WebBrowser<IIssuesWebBrowserControl>,
        IIssuesWebBrowser, IWebBrowser, IIssuesHostObjectAccessor
    {
        /// <summary>
        /// Stored separately so the TryGet methods can query the control's host objects by name.
        /// </summary>
        private readonly IIssuesWebBrowserControl _browserControl;

        /// <summary>
        /// Each of these three options objects supplies the address of one page: picking, creating
        /// or main.
        /// </summary>
        private readonly IIssuePickingModeWebBrowserOptions _pickingOptions;
        private readonly IIssueCreatingModeWebBrowserOptions _creatingOptions;
        private readonly IIssuesWebBrowserOptions _mainOptions;

        /// <summary>
        /// Constructs a IssuesWebBrowser
        /// </summary>
        /// <param name="browserControl">The control that renders the pages.</param>
        /// <param name="serviceProvider">Resolves the host objects.</param>
        /// <param name="mainOptions">Options of the main pane.</param>
        /// <param name="pickingOptions">Options of the picking mode pane.</param>
        /// <param name="creatingOptions">Options of the creating mode pane.</param>
        public IssuesWebBrowser(IIssuesWebBrowserControl browserControl, IServiceProvider serviceProvider, IIssuesWebBrowserOptions mainOptions, IIssuePickingModeWebBrowserOptions pickingOptions, IIssueCreatingModeWebBrowserOptions creatingOptions) : base(browserControl, serviceProvider)
        {
            // The control is also handed to the base constructor, but it is checked here along
            // with the options.
            Check.IsNotNull(browserControl, nameof(browserControl));
            Check.IsNotNull(pickingOptions, nameof(pickingOptions));
            Check.IsNotNull(creatingOptions, nameof(creatingOptions));
            Check.IsNotNull(mainOptions, nameof(mainOptions));

            _browserControl = browserControl;

            _mainOptions = mainOptions;
            _pickingOptions = pickingOptions;
            _creatingOptions = creatingOptions;

        }

        /// <summary>
        /// Loads the Issues Picking Mode pane.
        /// </summary>
        public void LoadPickingUri()
        {
            // no claims required
            SetAddress(_pickingOptions.IssuePickingModePaneUri, (sp) => new Dictionary<string, object>(), false);
        }

        /// <summary>
        /// Loads the Issues Creating Mode pane.
        /// </summary>
        public void LoadCreatingUri(string placement, string viewName)
        {
            // The address is read when the method runs. The factory captures placement and
            // viewName so the creating page receives them through its host object.
            var uri = _creatingOptions.IssueCreatingModePaneUri;
            SetAddress(uri, (sp) =>
            {
                // This host object is created directly with the caller's values rather than
                // resolved from the service provider.
                var creatingIssueHostObject = new CreatingIssueHostObject(placement, viewName);

                return new Dictionary<string, object>
                    {
                        { HostObjectNames.CreatingIssue, creatingIssueHostObject }
                    };
            }, false);
        }

        /// <summary>
        /// forceReload is only forwarded to SetAddress; the mode changer calls this with false.
        /// </summary>
        public void LoadMainUri(bool forceReload = false)
        {
            SetAddress(_mainOptions.IssuesUri, (sp) =>
            {
                IIssuesPaneHostObject issuesPaneHostObject = sp.GetRequiredService<IIssuesPaneHostObject>();
                // Subscribing while the page's host objects are built is what lets the pane's load
                // completion reach AccIssuesPaneLoadSuccessfullyCompleted.
                issuesPaneHostObject.AccIssuesPaneLoadSuccessfullyCompleted += PaneHostObjectOnAccIssuesPaneLoadSuccessfullyCompleted;

                // These keys are the names the TryGet methods use. PushPin, Notification and
                // CreateIssue registered here are what the mode changer reaches after switching
                // back to the main page.
                return new Dictionary<string, object>
                    {
                        { HostObjectNames.IssuesPane, issuesPaneHostObject },
                        { HostObjectNames.ShowDialogs, sp.GetRequiredService<IShowDialogsHostObject>() },
                        { HostObjectNames.Authorization, sp.GetRequiredService<IAuthorizationHostObject>() },
                        { HostObjectNames.AddinInformation, sp.GetRequiredService<IAddinInformationHostObject>() },
                        { HostObjectNames.NewBrowser, sp.GetRequiredService<INewBrowserHostObject>() },
                        { HostObjectNames.Notification, sp.GetRequiredService<INotificationHostObject>() },
                        { HostObjectNames.ActiveModel, sp.GetRequiredService<IActiveModelHostObject>() },
                        { HostObjectNames.PushPin, sp.GetRequiredService<IPushPinModificationHostObject>() },
                        { HostObjectNames.CreateIssue, sp.GetRequiredService<ICreateIssueHostObject>() },
                        { HostObjectNames.GlobalSettings, sp.GetRequiredService<IGlobalSettingsHostObject>() }
                    };
            }, forceReload);
        }

        /// <summary>
        /// The handler re-raises it with the pane host object as sender. IssuesModeChanger
        /// subscribes to it to set its pane-loaded signal.
        /// </summary>
        public event EventHandler AccIssuesPaneLoadSuccessfullyCompleted;

        private void PaneHostObjectOnAccIssuesPaneLoadSuccessfullyCompleted(object sender, EventArgs e)
        {
            // With no subscribers the completion is dropped rather than remembered.
            AccIssuesPaneLoadSuccessfullyCompleted?.Invoke(sender, e);
        }

        /// <summary>
        /// Both the result and the out value come straight from the control's lookup under the
        /// IssuesPane name. The same pattern holds for the other three TryGet methods below.
        /// </summary>
        public bool TryGetPane([NotNullWhen(true)] out IIssuesPaneHostObject? hostObject)
        {
            return _browserControl.TryGetHostObject(HostObjectNames.IssuesPane, out hostObject);
        }

        public bool TryGetPushPins([NotNullWhen(true)] out IPushPinModificationHostObject? hostObject)
        {
            return _browserControl.TryGetHostObject(HostObjectNames.PushPin, out hostObject);
        }

        public bool TryGetNotifications([NotNullWhen(true)] out INotificationHostObject? hostObject)
        {
            return _browserControl.TryGetHostObject(HostObjectNames.Notification, out hostObject);
        }

        public bool TryGetCreateIssue([NotNullWhen(true)] out ICreateIssueHostObject? hostObject)
        {
            return _browserControl.TryGetHostObject(HostObjectNames.CreateIssue, out hostObject);
        }
    }
}
