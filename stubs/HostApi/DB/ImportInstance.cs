// Stand-in for the CAD host's data-model API: ImportInstance, an imported CAD file placed in the model.
namespace Autodesk.Revit.DB
{
    public class ImportInstance : Element
    {
        public string FilePath { get; set; } = "";

        public Transform Transform { get; set; } = Transform.Identity;

        internal override Element CopyElement(XYZ translation)
        {
            return new ImportInstance { FilePath = FilePath, Transform = Transform.CreateTranslation(translation).Multiply(Transform) };
        }
    }
}
