/*
 * Drives a three-step progress indicator from a single index: 0 is the intro pane, 1–2 belong to
 * Setup, 3–5 to Create and 6 to Validate. Setting CurrentStepIndex, directly or through
 * GoToStepCommand, notifies listeners and recomputes each step's active, completed and current
 * flags.
 */
using Autodesk.EnergyModelGuide.Application.Properties;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Autodesk.Weave.Wpf.Commands;

namespace Autodesk.EnergyModelGuide.Application.ViewModels
{
    public enum StepType
    {
        Setup = 0,
        Create = 1,
        Validate = 2
    }

    public enum StepPosition
    {
        First = 0,
        Middle = 1,
        Last = 2
    }

    public class StepIndicatorViewModel : BaseVM
    {
        #region Properties

        /// <summary>
        /// GoToStepIndex is the first index of each step's range: 1, 3 and 6.
        /// </summary>
        public ObservableCollection<StepModel> Steps { get; } = new()
        {
            new StepModel { Step = StepType.Setup, Label = Resources.SetUp, Position = StepPosition.First, GoToStepIndex = 1},
            new StepModel { Step = StepType.Create, Label = Resources.Create, Position = StepPosition.Middle, GoToStepIndex = 3},
            new StepModel { Step = StepType.Validate, Label = Resources.Validate, Position = StepPosition.Last, GoToStepIndex = 6}
        };

        public ICommand GoToStepCommand { get; }
        
        private int _currentIndex;
        /// <summary>
        /// Current step (Aligned with TabControl.SelectedIndex, starting with 1)
        /// </summary>
        public int CurrentStepIndex
        {
            get => _currentIndex;
            set
            {
                // There is no equality check, so assigning the same value still raises
                // notifications and recomputes the flags.
                _currentIndex = value;
                OnPropertyChanged(nameof(CurrentStepIndex));
                OnPropertyChanged(nameof(IsIntroStep));
                UpdateVisualState();
            }
        }

        /// <summary>
        /// Is current step the initial intro pane
        /// </summary>
        public bool IsIntroStep => CurrentStepIndex == 0;
        
        #endregion

        public StepIndicatorViewModel()
        {
            GoToStepCommand = new RelayCommand<object>(o =>
            {
                // Only an int from 0 to 6 is accepted; any other parameter is ignored.
                if (o is not int p || p is < 0 or > 6) return;
                
                CurrentStepIndex = p;
            });

            // Runs once so the flags match index 0, where every step is inactive.
            UpdateVisualState();
        }

        public void UpdateVisualState()
        {
            // Worked case, index 4: Setup is active and completed, Create is active and current,
            // and Validate is neither. Validate becomes completed and current together only at 6.
            for (var i = 0; i < Steps.Count; i++)
            {
                switch (Steps[i].Step)
                {
                    case StepType.Setup:
                        Steps[i].IsActive = CurrentStepIndex > 0;
                        Steps[i].IsCompleted = CurrentStepIndex > 2;
                        Steps[i].IsCurrent = CurrentStepIndex > 0 && CurrentStepIndex < 3;
                        break;
                    case StepType.Create:
                        Steps[i].IsActive = CurrentStepIndex > 2;
                        Steps[i].IsCompleted = CurrentStepIndex > 5;
                        Steps[i].IsCurrent = CurrentStepIndex > 2 && CurrentStepIndex < 6;
                        break;
                    case StepType.Validate:
                        Steps[i].IsActive = CurrentStepIndex > 5;
                        Steps[i].IsCompleted = CurrentStepIndex == 6;
                        Steps[i].IsCurrent = CurrentStepIndex == 6;
                        break;
                }
                
            }

            // Steps itself is announced as changed after the flags are updated.
            OnPropertyChanged(nameof(Steps));
        }
    }
}
