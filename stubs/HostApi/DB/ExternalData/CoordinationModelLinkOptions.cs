// Stand-in for the CAD host's data-model API: CoordinationModelLinkOptions, how a coordination model is linked.
namespace Autodesk.Revit.DB.ExternalData
{
    public class CoordinationModelLinkOptions : APIObject
    {
        public CoordinationModelPositioning Positioning { get; set; } = CoordinationModelPositioning.Origin;
    }
}
