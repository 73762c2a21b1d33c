// Stand-in for the CAD host's data-model API: ExternalResourceServerExtensions, the type-specific operations a server fills in.
namespace Autodesk.Revit.DB
{
    public class ExternalResourceServerExtensions : APIObject
    {
        private readonly RevitLinkOperations m_revitLink = new RevitLinkOperations();
        private readonly CADLinkOperations m_cadLink = new CADLinkOperations();

        public RevitLinkOperations GetRevitLinkOperations() => m_revitLink;

        public CADLinkOperations GetCADLinkOperations() => m_cadLink;
    }
}
