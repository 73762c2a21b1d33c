/*
 * An external server contract: ShowDialog receives a document and load combination data and
 * returns a bool.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.Revit.UI.Electrical
{
    internal interface IElectricalAnalyticalLoadCombinationUIServer : IExternalServer
    {
        bool ShowDialog(Document document, ElectricalAnalyticalLoadCombinationUIData data);
    }
}
