// Stand-in for the steel host's modelling API: a steel object that stands for an element of another application.
namespace Autodesk.AdvanceSteel.Modelling
{
    public class ExternalConElement : Autodesk.AdvanceSteel.ConstructionTypes.ActiveConstructionElement
    {
    }
}
