// Stand-in for the CAD host's data-model API: MechanicalSystem, a duct system.
namespace Autodesk.Revit.DB.Mechanical
{
    public class MechanicalSystem : MEPSystem
    {
        /// <summary>The ducts, fittings and accessories of the system.</summary>
        public ElementSet DuctNetwork => Members();
    }
}
