// Stand-in for the CAD platform's automation API: the automation object of a document.
namespace Autodesk.AutoCAD.ApplicationServices
{
    public class AcadDocument
    {
        private readonly Document m_doc;

        internal AcadDocument(Document doc) { m_doc = doc; }

        public string Name { get { return m_doc.Name; } }

        public void Save()
        {
            m_doc.Database.SaveAs(m_doc.Name, DatabaseServices.DwgVersion.Current);
        }
    }
}
