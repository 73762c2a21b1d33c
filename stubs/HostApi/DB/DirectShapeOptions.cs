// Stand-in for the CAD host's data-model API: DirectShapeOptions, what the user may do with a direct shape.
namespace Autodesk.Revit.DB
{
    public class DirectShapeOptions : APIObject
    {
        public bool AllowsChangeTypeId { get; set; } = true;
        public bool AllowsCopy { get; set; } = true;
        public bool AllowsLock { get; set; } = true;
        public bool AllowsMove { get; set; } = true;
        public bool AllowsTagAlongCurve { get; set; }
        public PresentationTypeInternal PresentationType { get; set; }

        internal DirectShapeOptions Copy() => (DirectShapeOptions)MemberwiseClone();
    }
}
