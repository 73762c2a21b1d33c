// Stand-in for the CAD host's data-model API: ParameterElement, a user-created parameter's definition in a document.
namespace Autodesk.Revit.DB
{
    public class ParameterElement : Element
    {
        /// <summary>The definition the element holds (the stand-in's way to fill a model).</summary>
        public InternalDefinition Definition { get; set; }

        public InternalDefinition GetDefinition() => Definition;
    }
}
