// Stand-in for the CAD host's steel API: what the host keeps of a steel connection for the steel model link (its detailed parameters, serialized).
namespace Autodesk.Revit.DB.Steel
{
    public interface IExternalModelCallback
    {
        /// <summary>The connection's detailed parameters in a buffer the caller frees; its size (0 when none).</summary>
        int GetDetailedParametersBuffer(Document doc, ElementId connectionId, out System.IntPtr buffer);
    }
}
