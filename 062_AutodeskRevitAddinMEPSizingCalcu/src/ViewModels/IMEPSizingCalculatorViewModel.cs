using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using Autodesk.Revit.Addin.MEPSizingCalculator.alternatives.B.ViewModels;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels
{
    /// <summary>
    /// Interface for MEP Sizing Calculator ViewModels that share common functionality.
    /// This allows the View to work with any specialized ViewModel without duplication.
    /// </summary>
    public interface IMEPSizingCalculatorViewModel : INotifyPropertyChanged
    {
        #region highLevelProperties

        /// <summary>
        /// Window title for this ViewModel implementation.
        /// </summary>
        string WindowTitle { get; }

        /// <summary>
        /// Label for width constraint radio button.
        /// </summary>
        string WidthConstraintLabel { get; }

        /// <summary>
        /// Label for height constraint radio button.
        /// </summary>
        string HeightConstraintLabel { get; }

        /// <summary>
        /// Indicates whether efficiency column should be shown.
        /// </summary>
        bool ShowEfficiencyColumn { get; }

        /// <summary>
        /// Path for binding to the ratio column.
        /// </summary>
        string RatioColumnPath { get; }

        /// <summary>
        /// Revit document for unit conversion.
        /// </summary>
        Document Document { get; }

        #endregion //highLevelProperties

        #region bindableProperties

        /// <summary>
        /// The width/diameter constraint value.
        /// </summary>
        double WidthConstraint { get; set; }

        /// <summary>
        /// The height constraint value.
        /// </summary>
        double HeightConstraint { get; set; }

        /// <summary>
        /// The velocity constraint value.
        /// </summary>
        double VelocityConstraint { get; set; }

        /// <summary>
        /// The friction constraint value.
        /// </summary>
        double FrictionConstraint { get; set; }

        /// <summary>
        /// The flow constraint value.
        /// </summary>
        double FlowConstraint { get; set; }

        /// <summary>
        /// Indicates whether the friction constraint is enabled.
        /// </summary>
        bool IsFrictionEnabled { get; set; }

        /// <summary>
        /// Indicates whether the velocity constraint is enabled.
        /// </summary>
        bool IsVelocityEnabled { get; set; }

        /// <summary>
        /// Indicates whether the width is restricted to the equal-to value.
        /// </summary>
        bool IsWidthRestricted { get; set; }

        /// <summary>
        /// Indicates whether the height is restricted to the equal-to value.
        /// </summary>
        bool IsHeightRestricted { get; set; }

        /// <summary>
        /// Collection of all duct sizing data.
        /// </summary>
        ObservableCollection<DuctData>? AllDuctData { get; }

        /// <summary>
        /// Filtered view of duct data based on constraints.
        /// </summary>
        ICollectionView? FilteredDuctData { get; }

        #endregion //bindableProperties

        #region commands

        /// <summary>
        /// Command for the Apply button.
        /// </summary>
        ICommand ApplyCommand { get; }

        /// <summary>
        /// Command for the Cancel button.
        /// </summary>
        ICommand CancelCommand { get; }

        #endregion //commands
    }
}
