// Stand-in for the steel host's modelling API: a custom connection's definition (its template) in a drawing.
namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public class UserDefinedConnection : Autodesk.AdvanceSteel.CADAccess.FilerObject
    {
        public string Name { get; set; } = "";
    }
}
