// Stand-in for the CAD host's data-model API: AnnotationCleanupImageData, a rendered view image and its model-to-pixel transform.
namespace Autodesk.Revit.DB
{
    public class AnnotationCleanupImageData
    {
        private readonly Transform m_modelToBitmap;

        internal AnnotationCleanupImageData(string base64Encoded, Transform modelToBitmap)
        {
            Base64Encoded = base64Encoded;
            m_modelToBitmap = modelToBitmap;
        }

        /// <summary>The image as a base64-encoded PNG.</summary>
        public string Base64Encoded { get; }

        public Transform GetModelToBitmapTrf() => m_modelToBitmap;
    }
}
