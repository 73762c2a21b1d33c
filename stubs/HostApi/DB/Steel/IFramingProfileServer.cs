// Stand-in for the CAD host's steel API: IFramingProfileServer, the server the framing profile service asks whether a framing element's profile may update.
using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.Revit.DB.Steel
{
    public interface IFramingProfileServer : IExternalServer
    {
        bool FramingProfileUpdate(FramingProfileServiceData data);
    }
}
