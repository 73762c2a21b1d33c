using System;
using Autodesk.Extensions;
using Autodesk.Revit.APIUI.Wrappers;
using Autodesk.Revit.APIUI.Wrappers.Events;

namespace Autodesk.Revit.Issues.Management.Commands
{
    /// <summary>
    /// Abstract class at the root of the ISSUES API call binding hierarchy
    /// </summary>
    /// <remarks> Derive from this class and override its methods to implement specific issues
    /// functionality angs behaviors. Concret derived classes are intended to be singletons that are
    /// instantiated early on in the lifecycle of the IssuesApplication, and created in the services.
    /// </remarks>
    public abstract class IssuesCmdBinding : IIssuesCmdBinding
    {
        /// <summary>
        /// Executes when the associated IAddinCommandBinding is invoked.
        /// </summary>
        /// <param name="obj"> sender of the event that is to be handled</param>
        /// <param name="args"> event details passed from sender to handler</param>
        /// <remarks> IAddinCommand::Executed events are the triggers for this call</remarks>
        protected abstract void ExecuteImpl(object obj, IExecutedEventArgs args);

        /// <summary>
        /// Determines if the associated IAddinCommandBinding can be invoked.
        /// </summary>
        /// <param name="obj"> sender of the event that is to be handled</param>
        /// <param name="args"> event details passed from sender to handler</param>
        /// <remarks> IAddinCommand::CanExecute events are the triggers for this call</remarks>
        protected abstract void CanExecuteImpl(object obj, ICanExecuteEventArgs args);

        /// <summary>
        /// IAddinCommandBinding accessor
        /// </summary>
        protected IAddInCommandBinding CommandBinding { get; }

        /// <summary>
        /// ctor creates AddinCommandBinding for Autodesk.Revit.APIUI.Wrappers.IUIControlledApplication
        /// </summary>
        /// <param name="application">Application object in which the command binding will be registered</param>
        /// <param name="cmdId"> String id for out AddinCommandBinding to register</param>
        protected IssuesCmdBinding(IUIControlledApplication application, string cmdId)
        {
            // A null application leaves CommandBinding null and no handlers attached, so the
            // command never reaches this binding.
            if (null == application)
                return;

            // The id must name a command the application already knows; an unknown id yields no
            // binding rather than an exception.
            IRevitCommandId rcid = application.LookupRevitCommandId(cmdId);
            if (null != rcid)
            {
                // The binding is created once here and handlers are attached once, so each
                // instance must be constructed only once per application or events will be handled
                // twice.
                CommandBinding = application.CreateAddInCommandBinding(rcid);
                if (null != CommandBinding)
                {
                    // Both handlers are wired together; a binding with Executed but no CanExecute
                    // would leave availability to the application default.
                    CommandBinding.CanExecute += CanExecute;
                    CommandBinding.Executed += Execute;
                }
            }
        }

        /// <summary>
        /// Forwards to the derived class so subclasses never touch the event wiring.
        /// </summary>
        protected void CanExecute(object obj, ICanExecuteEventArgs args)
        {
            CanExecuteImpl(obj, args);
        }

        protected void Execute(object obj, IExecutedEventArgs args)
        {
            ExecuteImpl(obj, args);
        }
    }
}
