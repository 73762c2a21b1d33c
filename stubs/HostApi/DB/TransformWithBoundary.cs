// Stand-in for the CAD host's data-model API: TransformWithBoundary, a view's model-to-projection transform and the region it holds in.
namespace Autodesk.Revit.DB
{
    public class TransformWithBoundary : APIObject
    {
        private readonly Transform m_transform;
        private readonly CurveLoop m_boundary;

        internal TransformWithBoundary(Transform transform, CurveLoop boundary)
        {
            m_transform = transform;
            m_boundary = boundary;
        }

        public Transform GetModelToProjectionTransform() => m_transform;

        public CurveLoop GetBoundary() => m_boundary;
    }
}
