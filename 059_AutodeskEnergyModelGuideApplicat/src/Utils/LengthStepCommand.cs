/*
 * Command that nudges the perimeter zone setting in the main page's energy settings by one step
 * per key press.
 */
using System;
using System.Windows.Input;
using Autodesk.EnergyModelGuide.Application.ViewModels;

namespace Autodesk.EnergyModelGuide.Application.Utils
{
    public class LengthStepCommand : ICommand
    {
        public event EventHandler? CanExecuteChanged;

        public bool CanExecute(object? parameter) => true;

        public void Execute(object? parameter)
        {
            if (parameter is Key key)
            {
                var mainControl = EnergyModelGuideApplication.MainPageVM;
                if (mainControl == null) return;

                // Up adds 1, and any other Key, including Down, subtracts 1. A non-Key parameter
                // or a missing main view model does nothing.
                mainControl.FproEnergySettings.PerimeterZone += Equals(key, Key.Up) ? 1 : -1;
            }
        }
    }
}
