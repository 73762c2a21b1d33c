/*
 * Window whose bindings resolve against the view model passed in, which is set as DataContext
 * after InitializeComponent.
 */
using Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels;
using System.Windows;

namespace Autodesk.Revit.Addin.MEPSizingCalculator;

public partial class MEPSizingCalculatorBrowser : Window
{
  public MEPSizingCalculatorBrowser(IMEPSizingCalculatorViewModel viewModel)
  {
    InitializeComponent();
    DataContext = viewModel;
  }
}
