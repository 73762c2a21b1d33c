// Stand-in for the CAD host's data-model API: ExternalFileReference, one file a model references: its type, path and load state.
namespace Autodesk.Revit.DB
{
    public class ExternalFileReference : APIObject
    {
        private readonly ModelPath m_path, m_absolutePath;
        private readonly LinkedFileStatus m_status;

        public ExternalFileReference(ExternalFileReferenceType type, ModelPath path, PathType pathType, LinkedFileStatus status, ModelPath absolutePath = null)
        {
            ExternalFileReferenceType = type;
            m_path = path;
            PathType = pathType;
            m_status = status;
            m_absolutePath = absolutePath ?? path;
        }

        public ExternalFileReferenceType ExternalFileReferenceType { get; }

        public PathType PathType { get; }

        public ModelPath GetPath() => m_path;

        public ModelPath GetAbsolutePath() => m_absolutePath;

        public LinkedFileStatus GetLinkedFileStatus() => m_status;
    }
}
