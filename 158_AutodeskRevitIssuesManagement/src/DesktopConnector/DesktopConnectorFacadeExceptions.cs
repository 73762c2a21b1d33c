/*
 * Defines the exceptions that DesktopConnectorFacade raises, all derived from one base so callers
 * can catch a single type. Each subclass takes its message from FacadeResources, and the overload
 * that takes an inner exception keeps the original Desktop Connector error, as SafeDocsDriveCall
 * does when it translates API failures.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.Issues.Management.DesktopConnector.Resources;

namespace Autodesk.Revit.Issues.Management.DesktopConnector;

//long class, but it's just a list of exceptions

#region Domain exception classes

[Serializable]
[SuppressMessage("Minor Code Smell", "S3925:\"ISerializable\" should be implemented correctly", Justification = "Unnecessary for our use.")]
public class DesktopConnectorFacadeException : Exception
{
    /// <summary>
    /// Protected, so only subclasses can build this base, and each one supplies the message.
    /// </summary>
    protected DesktopConnectorFacadeException(string message) : base(message)
    {
        // no-op
    }

    protected DesktopConnectorFacadeException(string message, Exception inner) : base(message, inner)
    {
        // no-op
    }

}

[Serializable]
[SuppressMessage("Minor Code Smell", "S3925:\"ISerializable\" should be implemented correctly", Justification = "Unnecessary for our use.")]
[ExcludeFromCodeCoverage]
public class DesktopConnectorFacadeForcedUpdateException : DesktopConnectorFacadeException
{
    public DesktopConnectorFacadeForcedUpdateException() : base(FacadeResources.DesktopConnectorForcedUpdate)
    {
        // no-op
    }

    /// <summary>
    /// SafeDocsDriveCall uses this overload to wrap DesktopConnectorForcedUpdateException, keeping
    /// it as InnerException.
    /// </summary>
    public DesktopConnectorFacadeForcedUpdateException(Exception inner) : base(FacadeResources.DesktopConnectorForcedUpdate, inner)
    {
        // no-op
    }
}

[Serializable]
[SuppressMessage("Minor Code Smell", "S3925:\"ISerializable\" should be implemented correctly", Justification = "Unnecessary for our use.")]
[ExcludeFromCodeCoverage]
public class DesktopConnectorFacadeApiRequiresUpdateException : DesktopConnectorFacadeException
{
    /// <summary>
    /// This form carries only the resource message, with no underlying cause.
    /// </summary>
    public DesktopConnectorFacadeApiRequiresUpdateException() : base(FacadeResources.DesktopConnectorApiRequiresUpdate)
    {
        // no-op
    }

    /// <summary>
    /// SafeDocsDriveCall wraps ApiExpectedException through this overload.
    /// </summary>
    public DesktopConnectorFacadeApiRequiresUpdateException(Exception inner) : base(FacadeResources.DesktopConnectorApiRequiresUpdate, inner)
    {
        // no-op
    }
}

[Serializable]
[SuppressMessage("Minor Code Smell", "S3925:\"ISerializable\" should be implemented correctly", Justification = "Unnecessary for our use.")]
[ExcludeFromCodeCoverage]
public class DesktopConnectorFacadeDriveNoPropDefsException : DesktopConnectorFacadeException
{
    /// <summary>
    /// SafeDocsDriveCall throws this when the docs drive lacks any of the six property definitions
    /// in RequiredPropDefIds.
    /// </summary>
    public DesktopConnectorFacadeDriveNoPropDefsException() : base(FacadeResources.DesktopConnectorDriveNoPropDefs)
    {
        // no-op
    }

    public DesktopConnectorFacadeDriveNoPropDefsException(Exception inner) : base(FacadeResources.DesktopConnectorDriveNoPropDefs,
        inner)
    {
        // no-op
    }
}
#endregion
