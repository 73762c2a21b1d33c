/*
 * Commits a TextBox's bound Text to its source when Enter is pressed, so edits apply without
 * moving focus away.
 */
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Utils
{
	public static class EditableTextBox
	{
		public static void OnTextBoxEnterKey(object sender, KeyEventArgs e)
		{
			if (e.Key != Key.Enter)
				return;

			if (sender is not TextBox textBox)
				return;

			// A MultiBinding is checked first, with a plain Binding as the fallback; if the Text
			// has neither, Enter does nothing.
			BindingExpressionBase expression = BindingOperations.GetMultiBindingExpression(textBox, TextBox.TextProperty);
			if (expression != null)
			{
				expression.UpdateSource();
				return;
			}

			expression = BindingOperations.GetBindingExpression(textBox, TextBox.TextProperty);
			expression?.UpdateSource();
		}
	}
}
