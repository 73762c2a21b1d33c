// Stand-in for the steel host's managed API: builds a rule's property sheet (pages of text boxes, selectors and check boxes bound to parameter names).
using System;
using System.Collections.Generic;

namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public interface IRuleUIBuilder
    {
        enum eSelectorType
        {
            esReadOnlySelector,
            esUpdatableSelector,
            esWeldTypeSelector
        }

        enum eSheetDimension
        {
            esSmall,
            esdSmall = esSmall,
            esMedium,
            esLarge
        }

        int SheetPromptId { get; set; }

        int FirstPageBitmapIdx { get; set; }

        eSheetDimension SheetDimension { get; set; }

        int BuildRulePage(int titlePromptId, int parentPage, int bitmapId);

        void AddTextBox(int page, string label, string name, Type type);

        void AddTextBox(int page, string label, string name, Type type, DotNetRoots.Units.Unit.eUnitType unitType);

        void AddCheckBox(int page, string label, string name);

        void AddSelector(int page, eSelectorType type, string label, string name, IEnumerable<string> items);

        void AddSelectorCustom(int page, string label, string name, string tableName);

        void AddBoltSelector(int page, string label, string typeName, string gradeName, string diameterName, string setName);
    }
}
