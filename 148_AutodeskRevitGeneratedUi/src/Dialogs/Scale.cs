/*
 * Holds a scale option's display text and integer value, and returns the text whenever the object
 * is turned into a string.
 */
using Autodesk.Revit.GeneratedUi.Framework.DialogModel;
using Autodesk.Revit.GeneratedUi.Framework.ViewModel;
using Autodesk.Revit.GeneratedUi.Properties;

namespace Autodesk.Revit.GeneratedUi.Dialogs {
	internal class Scale {
		public string DisplayName { get; set; }
		public int Value { get; set; }

		public Scale(string name, int value) {
			DisplayName = name;
			Value = value;
		}

        public override string ToString() {
            return DisplayName;
        }
    }
}
