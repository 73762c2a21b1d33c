// Stand-in for the steel host's modelling API: a steel object that stands for an element of another application.
namespace Autodesk.AdvanceSteel.Modelling
{
    public class ExternalConElement : Autodesk.AdvanceSteel.ConstructionTypes.ActiveConstructionElement
    {
        /// <summary>The element's kind and the material of the element it stands for (found by the registered resolver from the object's unique id).</summary>
        public override string ToString() =>
            $"{GetType().Name} material \"{Autodesk.AdvanceSteel.ConstructionTypes.AtomicElement.ExternalResolver?.getElement(GetUniqueId(), DocumentManagement.DocumentManager.GetCurrentDatabase())?.Material}\"";
    }
}
