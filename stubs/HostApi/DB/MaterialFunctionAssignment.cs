// Stand-in for the CAD host's data-model API: MaterialFunctionAssignment, the function of a layer of a compound structure.
namespace Autodesk.Revit.DB
{
    public enum MaterialFunctionAssignment
    {
        None = 0,
        Structure = 1,
        Substrate = 2,
        Insulation = 3,
        Finish1 = 4,
        Finish2 = 5,
        Membrane = 100,
        StructuralDeck = 200,
        Base = 300
    }
}
