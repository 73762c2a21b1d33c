// Stand-in for the CAD host's data-model API: ViewSheet.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ViewSheet : View
    {
        private string m_sheetNumber = "";

        /// <summary>Unique among the document's sheets.</summary>
        public string SheetNumber
        {
            get => m_sheetNumber;
            set
            {
                if (Document != null && Document.Elements.OfType<ViewSheet>().Any(s => s != this && s.SheetNumber == value))
                {
                    throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "Another sheet has this number.", "value");
                }

                string old = m_sheetNumber;
                Modify(() => m_sheetNumber = old);
                m_sheetNumber = value;
            }
        }
    }
}
