/*
 * Holds any object in the Data dependency property of a Freezable; CreateInstanceCore returns a
 * new, empty BindingProxy whenever WPF needs another instance.
 */
using System.Windows;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Utils
{
	public class BindingProxy : Freezable
	{
		public object Data
		{
			get => GetValue(DataProperty);
			set => SetValue(DataProperty, value);
		}

		protected override Freezable CreateInstanceCore()
		{
			return new BindingProxy();
		}

		public static readonly DependencyProperty DataProperty =
			DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy));
	}
}
