/*
 * Maps each request type to a delegate that pulls a handler's dependencies from the service
 * provider and builds a new handler for that one request. The coordinator calls Create for every
 * request it runs, so handlers are constructed fresh each time while their services come from the
 * container. Five request types are registered in the constructor, and any other type raises
 * ArgumentException.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.Addin.Support;
using Autodesk.Revit.Addin.Support.Mocking;
using Autodesk.Revit.Issues.Management.Browsing;
using Autodesk.Revit.Issues.Management.Configuration;
using Autodesk.Revit.Issues.Management.Eventing.LaunchDialog;
using Autodesk.Revit.Issues.Management.Eventing.LaunchExternalUrl;
using Autodesk.Revit.Issues.Management.Eventing.ReloadIssues;
using Autodesk.Revit.Issues.Management.Helpers;
using Autodesk.Revit.Issues.Management.Sso;
using Autodesk.Revit.Issues.Management.UI;
using LaunchHelpHandler = Autodesk.Revit.Issues.Management.Eventing.LaunchHelp.LaunchHelpHandler;
using LaunchHelpRequest = Autodesk.Revit.Issues.Management.Eventing.LaunchHelp.LaunchHelpRequest;
using LaunchInformationHandler = Autodesk.Revit.Issues.Management.Eventing.LaunchInformation.LaunchInformationHandler;
using LaunchInformationRequest = Autodesk.Revit.Issues.Management.Eventing.LaunchInformation.LaunchInformationRequest;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace Autodesk.Revit.Issues.Management.Eventing
{
    public class RequestHandlerFactory : IRequestHandlerFactory
    {
        private readonly IServiceProvider _serviceProvider;
        /// <summary>
        /// Keyed by exact runtime type, and Create looks up request.GetType(), so a subclass of a
        /// registered request finds no entry.
        /// </summary>
        private readonly IDictionary<Type, Func<IRequest, IServiceProvider, IRequestHandler>> _creationDictionary = new Dictionary<Type, Func<IRequest, IServiceProvider, IRequestHandler>>();

        public RequestHandlerFactory(IServiceProvider serviceProvider)
        {
            this._serviceProvider = serviceProvider;

            // A reload request carries no data, so its delegate ignores the request argument.
            this._creationDictionary.Add(typeof(ReloadIssuesRequest), (_, sp) => CreateReloadIssuesRequestHandler(sp));
            this._creationDictionary.Add(typeof(LaunchInformationRequest), (request, sp) => CreateLaunchInformationRequestHandler((LaunchInformationRequest) request, sp));
            this._creationDictionary.Add(typeof(LaunchHelpRequest), (request, sp) => CreateLaunchHelpRequestHandler((LaunchHelpRequest)request, sp));
            this._creationDictionary.Add(typeof(LaunchExternalUrlRequest), (request, sp) => CreateLaunchExternalUrlRequestHandler((LaunchExternalUrlRequest)request, sp));
            // Registered under the concrete LaunchDialogRequest type, but the request is cast to
            // ILaunchDialogRequest because the dialog handler takes the interface.
            this._creationDictionary.Add(typeof(LaunchDialogRequest), (request, sp) => CreateLaunchDialogRequestHandler((ILaunchDialogRequest)request, sp));
        }

        /// <summary>
        /// Rejects null, looks up a creator by the request's exact type and runs it with the
        /// provider given at construction.
        /// </summary>
        public IRequestHandler Create(IRequest request)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            if (!this._creationDictionary.TryGetValue(request.GetType(), out var creator))
                throw new ArgumentException($"Unable to resolve handler for request type: {request.GetType().FullName}", nameof(request));

            // Each call produces a new handler instance; nothing is cached between calls.
            return creator(request, this._serviceProvider);
        }

        /// <summary>
        /// GetRequiredService throws when a service is not registered, so a missing registration
        /// shows up when a request is handled, inside the coordinator's try block, where it is
        /// logged and rethrown.
        /// </summary>
        private static ReloadIssuesHandler CreateReloadIssuesRequestHandler(IServiceProvider serviceProvider)
        {
            var issuesBrowser = serviceProvider.GetRequiredService<IIssuesWebBrowser>();
            return new ReloadIssuesHandler(issuesBrowser);
        }

        /// <summary>
        /// The information handler receives the startup options, the request itself, the add-in
        /// information provider and the image helper, in that constructor order.
        /// </summary>
        private static IRequestHandler CreateLaunchInformationRequestHandler(LaunchInformationRequest request, IServiceProvider serviceProvider)
        {
            var options = serviceProvider.GetRequiredService<IOptions<StartupOptions>>();
            var addinInformationProvider = serviceProvider.GetRequiredService<IAddinInformationProvider>();
            var imageHelper = serviceProvider.GetRequiredService<IImageHelper>();
            return new LaunchInformationHandler(options, request, addinInformationProvider, imageHelper);
        }

        /// <summary>
        /// The help handler needs the request and the help launcher resolved from the container.
        /// </summary>
        private IRequestHandler CreateLaunchHelpRequestHandler(LaunchHelpRequest request, IServiceProvider serviceProvider)
        {
            var helpLauncher = serviceProvider.GetRequiredService<IHelpLauncher>();
            return new LaunchHelpHandler(request, helpLauncher);
        }

        /// <summary>
        /// Opening an external URL gets the process abstraction and the Revit single sign-on
        /// service along with the request.
        /// </summary>
        private static IRequestHandler CreateLaunchExternalUrlRequestHandler(LaunchExternalUrlRequest request, IServiceProvider serviceProvider)
        {
            var process = serviceProvider.GetRequiredService<IProcess>();
            var revitSso = serviceProvider.GetRequiredService<IRevitSso>();
            return new LaunchExternalUrlHandler(process, revitSso, request);
        }

        /// <summary>
        /// The dialog handler looks up browser dialogs via the resolved lookup service.
        /// </summary>
        private static IRequestHandler CreateLaunchDialogRequestHandler(ILaunchDialogRequest request, IServiceProvider serviceProvider)
        {
            var browserDialogLookup = serviceProvider.GetRequiredService<IBrowserDialogLookup>();
            return new LaunchDialogHandler(browserDialogLookup, request);
        }
    }
}
