// Stand-in for the CAD host's data-model API: NumberedReferenceInfo, the numbering sequence a selected reference belongs to.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Copies the schema id, name and output parameter id (invalid when unset); a null partition
    /// becomes empty.
    /// </summary>
    public class NumberedReferenceInfo
    {
        private readonly Reference m_reference;

        internal NumberedReferenceInfo(Reference reference, NumberingSchema schema, string partitionName)
        {
            m_reference = reference;
            NumberingSchemaId = schema.Id;
            NumberingSchemaName = schema.Name;
            NumberingParameterId = schema.Settings.GetNumberingOutputParameter()?.ParameterId ?? ElementId.InvalidElementId;
            PartitionName = partitionName ?? "";
        }

        public ElementId NumberingSchemaId { get; }

        public string NumberingSchemaName { get; }

        public ElementId NumberingParameterId { get; }

        public string PartitionName { get; }

        public Reference GetReference() => m_reference;
    }
}
