// Stand-in for the CAD host's data-model API: LinkLoadResult, what loading a link gave.
namespace Autodesk.Revit.DB
{
    public class LinkLoadResult : APIObject
    {
        private readonly ModelPath m_modelName;

        public LinkLoadResult(LinkLoadResultType loadResult = LinkLoadResultType.LinkLoadUninitialized, ModelPath modelName = null)
        {
            LoadResult = loadResult;
            m_modelName = modelName ?? new ModelPath("");
        }

        public LinkLoadResultType LoadResult { get; }

        /// <summary>The created link type.</summary>
        public ElementId ElementId { get; set; } = ElementId.InvalidElementId;

        public ModelPath GetModelName() => m_modelName;
    }
}
