using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// The INumberingUIServer provides UI invoke functionality from Revit to the INumberingServer instances.
    /// </summary>
    public interface INumberingUICallback : IExternalServer
    {
        /// <summary>
        /// Calls the Numbering/Partition Server to open the Numbering/Partition specific UI, given a ParameterElement.
        /// </summary>
        /// <param name="document">The Document for which this query applies.</param>
        /// <param name="parameterId">The ParameterElemnent id that the NumberingServer stores its data with.</param>
        /// <returns>A boolean that returns true if the Revit Document has been modified.</returns>
        bool ShowNumberingPartitioningDialog(Document document, ElementId parameterId);
    }
}
