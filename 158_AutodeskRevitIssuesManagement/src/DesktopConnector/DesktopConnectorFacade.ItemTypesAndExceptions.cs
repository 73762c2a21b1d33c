/*
 * Defines the facade-side types. ItemFacade copies an item adapter's name, paths and folder flag
 * into read-only properties, PermanentIdTriplet holds account, project and model identifiers, and
 * PathAdapter forwards path work to System.IO.Path. A family of exceptions derived from
 * DesktopConnectorFacadeException reports connector failures. Each takes its message from
 * FacadeResources rather than from the caller, and most offer an overload that keeps the
 * underlying exception as InnerException, so the original cause survives translation.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Autodesk.Revit.Issues.Management.DesktopConnector.Adapters;
using Autodesk.Revit.Issues.Management.DesktopConnector.Internals;
using Autodesk.Revit.Issues.Management.DesktopConnector.Resources;
using Autodesk.Revit.Issues.Management.DesktopConnector.SystemAdapters;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace Autodesk.Revit.Issues.Management.DesktopConnector
{
    /// <summary>
    /// A snapshot: values are read once in the constructor, so later changes seen through the
    /// adapter are not reflected. The item's Id, DriveId and IsOnServer are not kept.
    /// </summary>
    public class ItemFacade : IItemFacade
    {
        /// <summary>
        /// Internal, so only this assembly builds facades. itemAdapter must not be null, because
        /// its members are read directly.
        /// </summary>
        internal ItemFacade(IItemAdapter itemAdapter)
        {
            Name = itemAdapter.Name;
            RelativePath = itemAdapter.RelativePath;
            IsFolder = itemAdapter.IsFolder;
            WorkspacePath = itemAdapter.WorkspacePath;
        }

        public string Name { get; }
        
        public string RelativePath { get; }
        
        public string WorkspacePath { get; }
        
        public bool IsFolder { get; }
    }
    
    /// <summary>
    /// Read-only holder; the constructor stores its three strings without checks, so null or empty
    /// values pass through unchanged.
    /// </summary>
    public class PermanentIdTriplet
    {
        public PermanentIdTriplet(string accountId, string projectId, string modelUrn)
        {
            AccountId = accountId;
            ProjectId = projectId;
            ModelUrn = modelUrn;
        }

        public string AccountId { get; }
        public string ProjectId { get; }
        public string ModelUrn { get; }
    }
        
    namespace SystemAdapters
    {
        /// <summary>
        /// Default <see cref="IPathAdapter"/> implementation using the <see cref="System.IO.Path"/> class
        /// </summary>
        [ExcludeFromCodeCoverage]
        internal class PathAdapter : IPathAdapter
        {
            /// <summary>
            /// Relative paths resolve against the process's current directory, so the result
            /// depends on that directory at call time.
            /// </summary>
            public string GetFullPath(string path) => System.IO.Path.GetFullPath(path);
            /// <summary>
            /// A rooted later segment discards the earlier ones; for example, Combine("C:\a",
            /// "C:\b") yields "C:\b".
            /// </summary>
            public string Combine(params string[] paths) => System.IO.Path.Combine(paths);
        }
    }

    /// <summary>
    /// Only the parameterless constructor is public, so outside code always gets the resource
    /// message; the message overloads are protected for subclasses.
    /// </summary>
    [Serializable]
    [ExcludeFromCodeCoverage]
    public class FileForgePropertiesNotFoundException : DesktopConnectorFacadeException
    {
        /// <summary>
        /// Delegates through this(...) to the protected message constructor, passing the resource
        /// text.
        /// </summary>
        public FileForgePropertiesNotFoundException()
            : this(Autodesk.Revit.Issues.Management.DesktopConnector.Resources.FacadeResources.FileForgePropertiesNotFound)
            { }
        /// <summary>
        /// Construct a new FileForgePropertiesNotFoundException with a message
        /// </summary>
        protected FileForgePropertiesNotFoundException(string message)
            : base(message)
        { }

        /// <summary>
        /// Construct a new FileForgePropertiesNotFoundException with a message and an inner exception.
        /// </summary>
        protected FileForgePropertiesNotFoundException(string message, Exception inner)
            : base(message, inner)
        { }
    }

    /// <summary>
    /// The message is always the resource text; the inner overload keeps the exception that showed
    /// the connector could not be found.
    /// </summary>
    [Serializable]
    [ExcludeFromCodeCoverage]
    public class DesktopConnectorFacadeNotFoundException : DesktopConnectorFacadeException
    {
        /// <summary>
        /// The default case.
        /// </summary>
        public DesktopConnectorFacadeNotFoundException()
            : base(Resources.FacadeResources.DesktopConnectorNotFound)
        { }

        /// <summary>
        /// Construct a new DesktopConnectorFacadeNotFoundException with an inner exception.
        /// </summary>
        /// <param name="inner">The previously caught exception.</param>
        public DesktopConnectorFacadeNotFoundException(System.Exception inner)
            : base(Resources.FacadeResources.DesktopConnectorNotFound, inner)
        { }
    }

    /// <summary>
    /// Thrown if the DesktopConnector exposes no Drives or if drives are not supported
    /// </summary>
    [Serializable]
    [ExcludeFromCodeCoverage]
    public class DesktopConnectorFacadeNoDriveException : DesktopConnectorFacadeException
    {
        /// <summary>
        /// Constructor for generic no drive case
        /// </summary>
        public DesktopConnectorFacadeNoDriveException()
            : base(Autodesk.Revit.Issues.Management.DesktopConnector.Resources.FacadeResources.DesktopConnectorNoDrive)
        {
        }

        /// <summary>
        /// Constructor to take inner exception to bubble up debugging details to consumer
        /// </summary>
        /// <param name="inner">Exception being thrown from another part of the codebase, captured and need to bubble up to ultimate consumer</param>
        public DesktopConnectorFacadeNoDriveException(Exception inner)
            : base(Autodesk.Revit.Issues.Management.DesktopConnector.Resources.FacadeResources.DesktopConnectorNoDrive, inner)
        {
        }
    }

    /// <summary>
    /// Thrown if Desktop Connector is not installed
    /// </summary>
    [Serializable]
    [ExcludeFromCodeCoverage]
    public class DesktopConnectorFacadeNotInstalledException : DesktopConnectorFacadeException
    {
        /// <summary>
        /// Requires the connector's not-installed exception and formats the resource text with that
        /// exception's InstallLocation as the first argument.
        /// </summary>
        public DesktopConnectorFacadeNotInstalledException(Autodesk.DesktopConnector.API.DesktopConnectorNotInstalledException inner)
            : base(String.Format(Autodesk.Revit.Issues.Management.DesktopConnector.Resources.FacadeResources.DesktopConnectorNotInstalled, CheckInner(inner).InstallLocation, System.Globalization.CultureInfo.CurrentUICulture), inner)
        { }

        /// <summary>
        /// Runs inside the base-constructor arguments, where statements are not allowed, so a null
        /// inner throws ArgumentNullException before InstallLocation is read. Being generic, it
        /// returns the argument as its own type, which allows the member access that follows.
        /// </summary>
        private static T CheckInner<T>(T inner) where T : System.Exception
        {
            if (inner is null)
                throw new System.ArgumentNullException(nameof(inner));

            return inner;
        }
    }

    /// <summary>
    /// Desktop Connector is not logged in
    /// </summary>
    [Serializable]
    [ExcludeFromCodeCoverage]
    public class DesktopConnectorFacadeNotLoggedInException : DesktopConnectorFacadeException
    {
        public DesktopConnectorFacadeNotLoggedInException()
            : base(Autodesk.Revit.Issues.Management.DesktopConnector.Resources.FacadeResources.DesktopConnectorNotLoggedIn)
            { }
        /// <summary>
        /// Same message as the parameterless form; use this overload when translating a caught
        /// exception so its details stay in InnerException.
        /// </summary>
        public DesktopConnectorFacadeNotLoggedInException(System.Exception inner)
            : base(Autodesk.Revit.Issues.Management.DesktopConnector.Resources.FacadeResources.DesktopConnectorNotLoggedIn, inner)
        { }
    }

    /// <summary>
    /// Follows the shared pattern: the message is fixed from resources, and an optional inner
    /// exception carries the underlying cause.
    /// </summary>
    [Serializable]
    [ExcludeFromCodeCoverage]
    public class DesktopConnectorFacadeNotRunningException : DesktopConnectorFacadeException
    {
        public DesktopConnectorFacadeNotRunningException() 
            : base(Autodesk.Revit.Issues.Management.DesktopConnector.Resources.FacadeResources.DesktopConnectorNotRunning)
        { }
        public DesktopConnectorFacadeNotRunningException(System.Exception inner) 
            : base(Autodesk.Revit.Issues.Management.DesktopConnector.Resources.FacadeResources.DesktopConnectorNotRunning, inner)
        { }
    }

    /// <summary>
    /// Thrown when API returned an unknown error.
    /// </summary>
    [Serializable]
    [ExcludeFromCodeCoverage]
    public class DesktopConnectorFacadeOtherErrorException : DesktopConnectorFacadeException
    {
        public DesktopConnectorFacadeOtherErrorException() 
            : base(Autodesk.Revit.Issues.Management.DesktopConnector.Resources.FacadeResources.DesktopConnectorOtherError)
        { }
        public DesktopConnectorFacadeOtherErrorException(System.Exception inner) 
            : base(Autodesk.Revit.Issues.Management.DesktopConnector.Resources.FacadeResources.DesktopConnectorOtherError, inner)
        { }
    }

    /// <summary>
    /// Same shape as the other facade exceptions; only the resource message differs.
    /// </summary>
    [Serializable]
    [ExcludeFromCodeCoverage]
    public class DesktopConnectorFacadeRequiresUpdateException : DesktopConnectorFacadeException
    {
        public DesktopConnectorFacadeRequiresUpdateException() 
            : base(Autodesk.Revit.Issues.Management.DesktopConnector.Resources.FacadeResources.DesktopConnectorRequiresUpdate)
        { }
        public DesktopConnectorFacadeRequiresUpdateException(System.Exception inner) 
            : base(Autodesk.Revit.Issues.Management.DesktopConnector.Resources.FacadeResources.DesktopConnectorRequiresUpdate, inner)
        { }
    }

    /// <summary>
    /// Thrown when result from request does not meet requirements of request path.
    /// </summary>
    [Serializable]
    [ExcludeFromCodeCoverage]
    public class DesktopConnectorFacadeUnexpectedPropertiesException : DesktopConnectorFacadeException
    {
        /// <summary>
        /// The message is fixed; pass the caught exception when one caused the mismatch, so its
        /// details are preserved.
        /// </summary>
        public DesktopConnectorFacadeUnexpectedPropertiesException() 
            : base(Autodesk.Revit.Issues.Management.DesktopConnector.Resources.FacadeResources.DesktopConnectorUnexpectedProperties)
        { }
        public DesktopConnectorFacadeUnexpectedPropertiesException(System.Exception inner) 
            : base(Autodesk.Revit.Issues.Management.DesktopConnector.Resources.FacadeResources.DesktopConnectorUnexpectedProperties, inner)
        { }
    }

}
