// Stands in for the STEP toolkit's list of schemas it has early-bound classes for.
namespace SchemaModel
{
    public enum RegisteredSchema
    {
        IFC2X3
    }
}
