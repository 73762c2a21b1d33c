// The steel-detailing host's stand-in: records the property pages a .NET rule builds (no screen here).
using System;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.DotNetRoots.Units;

namespace SteelHost
{
    public class RulePageRecorder : IRuleUIBuilder
    {
        /// <summary>Per page, the parameter names of its controls.</summary>
        public List<List<string>> Pages { get; } = new List<List<string>>();

        public int SheetPromptId { get; set; }
        public int FirstPageBitmapIdx { get; set; }
        public IRuleUIBuilder.eSheetDimension SheetDimension { get; set; }

        public int BuildRulePage(int titlePromptId, int parentPage, int bitmapId)
        {
            Pages.Add(new List<string>());
            return Pages.Count - 1;
        }

        public void AddTextBox(int page, string label, string name, Type type) => Pages[page].Add(name);

        public void AddTextBox(int page, string label, string name, Type type, Unit.eUnitType unitType) => Pages[page].Add(name);

        public void AddCheckBox(int page, string label, string name) => Pages[page].Add(name);

        public void AddSelector(int page, IRuleUIBuilder.eSelectorType type, string label, string name, IEnumerable<string> items) => Pages[page].Add(name);

        public void AddSelectorCustom(int page, string label, string name, string tableName) => Pages[page].Add(name);

        public void AddBoltSelector(int page, string label, string typeName, string gradeName, string diameterName, string setName) => Pages[page].Add(typeName);
    }
}
