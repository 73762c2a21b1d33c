/*
 * Picks the sizing panel the page shows whenever the held selection's Type changes.
 * OnSizableSelectionChanged maps each selection type to a panel and passes it to SwitchPanel.
 * SwitchPanel sets the page's CurrentPanel and remembers the last active panel, so clearing the
 * selection brings that panel back. Warning panels are built fresh each time and are never
 * remembered.
 */
using System.ComponentModel;

using Autodesk.Revit.Addin.MEPSizingCalculator.Models;
using Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels.SizingPanels;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels
{
   /// <summary>
   /// Owns panel-switching logic based on the current Revit selection.
   /// </summary>
   public class MEPSizingCalculatorState
   {
      public Application Application;
      /// <summary>
      /// Panel to restore when nothing sizable is selected; only SwitchPanel updates it, and only
      /// with active panels.
      /// </summary>
      public ActiveSizingPanel _lastActivePanel;
      public RevitContext.SizableSelection? _sizableSelection;

      public MEPSizingCalculatorState(ActiveSizingPanel initialActivePanel, Application application)
      {
         Application = application;
         _lastActivePanel = initialActivePanel;
      }

      public void OnSizableSelectionChanged(object? sender, PropertyChangedEventArgs e)
      {
         // Ignores the sender and every property but Type, and does nothing until a selection is
         // assigned.
         if (_sizableSelection is null || e.PropertyName != nameof(RevitContext.SizableSelection.Type))
            return;

         switch (_sizableSelection.Type)
         {
            case SelectionType.NoSizableSelected:
               SwitchPanel(_lastActivePanel);
               break;
            case SelectionType.Duct:
               SwitchPanel(Application._ductPanel);
               break;
            case SelectionType.Pipe:
               SwitchPanel(Application._pipePanel);
               break;
            // This more specific pattern must stay above the general IncompatibleElementsSelected
            // case, or mixed pipe/duct selections would show the mixed-shapes warning.
            case SelectionType.IncompatibleElementsSelected { Conflicts.MixedTypes: true }:
               SwitchPanel(new WarningSizingPanel(Properties.Resource.Warning_MixedPipesAndDucts));
               break;
            case SelectionType.IncompatibleElementsSelected:
               SwitchPanel(new WarningSizingPanel(Properties.Resource.Warning_MixedShapes));
               break;
         }
      }

      public void SwitchPanel(SizingPanel target)
      {
         if (Application.page != null)
            Application.page.CurrentPanel = target;

         // A warning panel never replaces the remembered panel, so leaving the warning returns to
         // the last duct or pipe panel.
         if (target is ActiveSizingPanel active)
            _lastActivePanel = active;
      }
   }
}
