// Stand-in for the CAD host's data-model API: LinkLoadContent, the content of a link load: the path to load and its result.
namespace Autodesk.Revit.DB
{
    public class LinkLoadContent : ExternalResourceLoadContent
    {
        private ModelPath m_path;
        private LinkLoadResult m_result = new LinkLoadResult();

        public void SetLinkDataPath(ModelPath path) => m_path = path;

        public ModelPath GetLinkDataPath() => m_path;

        public LinkLoadResult GetLinkLoadResult() => m_result;

        /// <summary>The host records what loading the link gave.</summary>
        internal void SetLinkLoadResult(LinkLoadResult result) => m_result = result;
    }
}
