// Stand-in for the CAD host's data-model API: Location, where an element stands in the model.
namespace Autodesk.Revit.DB
{
    public class Location : APIObject
    {
        /// <summary>The element placed here: its document records changes of the location.</summary>
        internal Element Element { get; set; }
    }
}
