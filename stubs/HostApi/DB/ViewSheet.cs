// Stand-in for the CAD host's data-model API: ViewSheet.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ViewSheet : View
    {
        private string m_sheetNumber = "";

        /// <summary>The title block type the sheet was made with; invalid for a sheet without one.</summary>
        public ElementId SheetTitleBlockId { get; set; } = ElementId.InvalidElementId;

        /// <summary>Makes a sheet with the title block type (or none, for an invalid id); needs an open transaction.</summary>
        public static ViewSheet Create(Document document, ElementId titleBlockTypeId)
        {
            if (titleBlockTypeId != ElementId.InvalidElementId && !(document.GetElement(titleBlockTypeId) is FamilySymbol))
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The id is not a title block type.", "titleBlockTypeId");
            var sheet = new ViewSheet { SheetTitleBlockId = titleBlockTypeId, ViewType = ViewType.DrawingSheet };
            sheet.Category = new Category(new ElementId(BuiltInCategory.OST_Sheets), nameof(BuiltInCategory.OST_Sheets));
            document.CreateElement(sheet);
            sheet.Name = "Unnamed";
            sheet.SheetNumber = "A" + sheet.Id.Value;
            return sheet;
        }

        public ISet<ElementId> GetAllViewports() =>
            new HashSet<ElementId>(Document.Elements.OfType<Viewport>().Where(v => v.SheetId == Id).Select(v => v.Id));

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
