// Stand-in for the CAD host's data-model API: the host's own failure definitions (those the steel model link posts).
namespace Autodesk.Revit.DB
{
    public static class BuiltInFailures
    {
        public static class SteelElementFailures
        {
            public static FailureDefinitionId SteelElementTaskNotFinished { get; } = new FailureDefinitionId(new System.Guid("5e1c2a70-3b1f-4a55-9d0e-7d0f0a000001"));
        }

        public static class StructuralCustomConnectionFailures
        {
            public static FailureDefinitionId StructuralCustomConnectionComponentsRelationship { get; } = new FailureDefinitionId(new System.Guid("5e1c2a70-3b1f-4a55-9d0e-7d0f0a000002"));
        }
    }
}
