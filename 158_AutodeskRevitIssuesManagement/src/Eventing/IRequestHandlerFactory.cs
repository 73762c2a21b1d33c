namespace Autodesk.Revit.Issues.Management.Eventing;

/// <summary>
/// Creates the correct IRequestHandler subclass for a given IRequest.
/// </summary>
/// <remarks>
/// Chose not to use the standard DI strategy for creating this type to make it
/// easier to see what handlers are being used for what and provide a 'single stop'
/// for removal/addition.
/// </remarks>
public interface IRequestHandlerFactory
{
    /// <summary>
    /// Returns the handler that matches the request type.
    /// </summary>
    IRequestHandler Create(IRequest request);
}
