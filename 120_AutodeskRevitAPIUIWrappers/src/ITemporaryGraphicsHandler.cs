/*
 * An external server notified through OnClick with data about a clicked temporary graphics object.
 */
#region Namespaces

using Autodesk.Revit.API.Wrappers.DB.ExternalService;

#endregion

namespace Autodesk.Revit.APIUI.Wrappers
{
    public interface ITemporaryGraphicsHandler : IExternalServer
    {
        void OnClick(ITemporaryGraphicsCommandData data);
    }
}
