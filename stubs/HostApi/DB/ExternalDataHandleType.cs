// Stand-in for the CAD host's data-model API: ExternalDataHandleType, the type element of a link to external data; it holds the link's ExternalDataType (its instances are direct shapes of this type).
namespace Autodesk.Revit.DB
{
    public class ExternalDataHandleType : ElementType
    {
        public ExternalDataType Data { get; internal set; }

        public override string Name
        {
            get => Data?.DisplayName ?? base.Name;
            set => base.Name = value;
        }
    }
}
