using System;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.API.Wrappers;
using Autodesk.Revit.API.Wrappers.Factories;
using Autodesk.Revit.API.Wrappers.Factories.Impl;
using Autodesk.Revit.APIUI.Wrappers.Events;
using Autodesk.Revit.APIUI.Wrappers.Events.Impl;
using RevitApi = Autodesk.Revit;

namespace Autodesk.Revit.APIUI.Wrappers.Impl
{
    /// <summary>
    /// The Revit implementation of the IAddInCommandBinding wrapper.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AddInCommandBindingAdapter
        : RevitAdapter<RevitApi.UI.AddInCommandBinding>, IAddInCommandBinding
    {
        /// <summary>
        /// The ViewFactory instance.
        /// </summary>
        private readonly IViewFactory _viewFactory;

        /// <summary>
        /// Creates a new instance of the AddInCommandBindingAdapter that will delegate all required calls to the provided Revit instance.
        /// </summary>
        /// <param name="instance">The Revit implementation.</param>
        /// <param name="viewFactory">The viewFactory implementation.</param>
        public AddInCommandBindingAdapter(RevitApi.UI.AddInCommandBinding instance, IViewFactory viewFactory)
            : base(instance)
        {
            _viewFactory = viewFactory;
            // The handlers are attached in the constructor and never detached, so the host binding
            // keeps this adapter alive for as long as it exists.
            Instance.CanExecute += OnRevitCanExecute;
            Instance.Executed += OnRevitExecuted;
        }

        /// <inheritdoc/>
        public event EventHandler<ICanExecuteEventArgs> CanExecute;

        /// <inheritdoc/>
        public event EventHandler<IExecutedEventArgs> Executed;

        /// <summary>
        /// Revit CanExecute method.
        /// </summary>
        private void OnRevitCanExecute(object sender, RevitApi.UI.Events.CanExecuteEventArgs e)
        {
            // The event args are wrapped once and shared by all subscribers, so a value one
            // subscriber sets is visible through the host args.
            var canExecuteEventArgs = new CanExecuteEventArgsAdapter(e);

            // When the host sender is the application it is wrapped so subscribers see
            // IUIApplication; any other sender is passed through unchanged.
            CanExecute?.Invoke(sender is RevitApi.UI.UIApplication revitApplication
                ? new UIApplicationAdapter(revitApplication, _viewFactory)
                : sender, canExecuteEventArgs);
        }

        /// <summary>
        /// Revit Executed method.
        /// </summary>
        private void OnRevitExecuted(object sender, RevitApi.UI.Events.ExecutedEventArgs e)
        {
            var executedEventArgs = new ExecutedEventArgsAdapter(e);

            // This applies the same sender rule as CanExecute, and a new application adapter is
            // built for each invocation.
            Executed?.Invoke(sender is RevitApi.UI.UIApplication revitApplication
                ? new UIApplicationAdapter(revitApplication, _viewFactory)
                : sender, executedEventArgs);
        }
    }
}
