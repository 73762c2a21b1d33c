/*
 * Hosts the MEP sizing calculator as a WPF page that Revit can show in a dockable pane, switching
 * between an input-and-results layout for an ActiveSizingPanel and a warning splash for a
 * WarningSizingPanel. Assigning CurrentPanel makes that panel the DataContext, so every binding
 * built here resolves against whichever panel is current, and shows or hides the matching
 * sections. InitializePage builds the input rows, constraint ranges, bottom row, Apply bar and
 * warning overlay in code; it needs unit settings from SetUnitSettings first and builds only once
 * until ResetInitializedPage empties the sections. Revit UI theme changes are mapped onto the
 * page's Weave theme.
 */
namespace Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media.Imaging;

using Autodesk.Revit.Addin.MEPSizingCalculator.Converters;
using Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext.ElementViews;
using Autodesk.Revit.Addin.MEPSizingCalculator.Utils;
using Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels.SizingPanels;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Weave.Wpf;
using Autodesk.Weave.Wpf.ElementProperties;
using static Autodesk.Weave.Wpf.Utils;

using Res = Autodesk.Revit.Addin.MEPSizingCalculator.Properties.Resource;
using ToggleButton = System.Windows.Controls.Primitives.ToggleButton;

public partial class MEPSizingCalculator : Page, IDockablePaneProvider
{
    /// <summary>
    /// Context id handed to Revit's ContextualHelp when the additional-info link in the bottom bar
    /// is clicked.
    /// </summary>
    public const string AdditionalInfoContextId = "HID_TOGGLE_MEP_SIZING_CALCULATOR";

    public MEPSizingCalculatorState MEPSizingCalculatorState;

    /// <summary>
    /// Set by SetUnitSettings and cleared by ResetInitializedPage; InitializePage refuses to build
    /// without it, and it is passed to the table control alongside the active panel.
    /// </summary>
    private UnitSettingsView? _unitSettings;

    /// <summary>
    /// Row grids created in InitializePage; PanelBuilder instances add their labelled rows into
    /// these.
    /// </summary>
    private Grid? _sizingMethodGrid;
    private Grid? _constraintsGrid;

    public SizingPanels.SizingPanel CurrentPanel
    {
        get => this._currentPanel;
        // The order matters: the old active panel's DimensionsSwapped handler is removed before
        // the field changes, and ApplyPanelLayout then subscribes the new one.
        set
        {
            // Returning early on the same panel keeps ApplyPanelLayout from adding a second
            // DimensionsSwapped handler to an already subscribed panel.
            if (this._currentPanel == value)
            {
                return;
            }

            if (this._currentPanel is ActiveSizingPanel oldActive)
            {
                oldActive.DimensionsSwapped -= OnDimensionsSwapped;
            }

            this._currentPanel = value;
            // Every binding path used below, such as Subtitle, Filter.ShowOnlyFrontier or
            // Apply.Command, resolves against this DataContext, so swapping panels rebinds all
            // built controls without rebuilding them.
            this.DataContext = value;
            this.ApplyPanelLayout(value);
        }
    }

    /// <summary>
    /// Non-null placeholder, so the getter never returns null before the constructor assigns the
    /// real panel through the setter.
    /// </summary>
    private SizingPanels.SizingPanel _currentPanel = new WarningSizingPanel(string.Empty);

    public MEPSizingCalculator(SizingPanels.SizingPanel panel, MEPSizingCalculatorState mepSizingCalculatorState)
    {
        this.MEPSizingCalculatorState = mepSizingCalculatorState;
        this.InitializeComponent();
        // InitializeComponent runs first so the named XAML elements that ApplyPanelLayout touches
        // already exist.
        this.CurrentPanel = panel;
    }

    /// <summary>
    /// Empties the sections that InitializePage fills, which makes its next call rebuild
    /// everything; unit settings are dropped too, so SetUnitSettings must run again before
    /// rebuilding.
    /// </summary>
    public void ResetInitializedPage()
    {
        this.SubtitlePanel.Children.Clear();
        this.SizingMethodSection.Children.Clear();
        this.ConstraintsSection.Children.Clear();
        this.BottomBar.Children.Clear();
        this._unitSettings = null;
    }

    public void InitializePage()
    {
        // The child count of the sizing method section acts as the built flag, making repeated
        // calls no-ops.
        if (this.SizingMethodSection.Children.Count > 0)
        {
            return;
        }

        if (this._unitSettings is not { } unitSettings)
        {
            DbgWarn.Impossible("can only set up with a unit view");
            return;
        }

        this.SubtitlePanel.Children.Add(
            new TextBlock().Apply(TextBlockProperties.SetVariant, TextVariant.Title).With(it => it.SetBinding(TextBlock.TextProperty, new Binding(nameof(ActiveSizingPanel.Subtitle)))));

        this.SizingMethodSection.Children.Add(MakeSectionHeader(Res.Header_SizingMethod));
        this._sizingMethodGrid = MakeRowsGrid();
        this.SizingMethodSection.Children.Add(this._sizingMethodGrid);

        // Each PanelBuilder appends rows to one grid and formats values with the shared unit
        // settings; the first string is the binding path of the row's model, the third names the
        // quantity.
        var pb = new PanelBuilder(this._sizingMethodGrid, unitSettings);
        pb.AddOverridableRow(
            "Flow",
            Res.Label_VolumetricFlow,
            "Flow",
            Res.Tooltip_VolumetricFlow);
        pb.AddConstraintSliderRow(
            "Filter.Friction.Model",
            Res.Label_Friction,
            "Friction",
            "Filter.Friction.Unit",
            Res.Tooltip_Friction);
        pb.AddConstraintSliderRow(
           "Filter.Velocity.Model",
           Res.Label_Velocity,
           "Velocity",
           "Filter.Velocity.Unit",
           Res.Tooltip_Velocity);
        // The aspect ratio slider is shown only for non-circular profiles, because a round section
        // has no width-to-height ratio.
        PanelBuilder.SetVisibility(
            pb.AddConstraintSliderRow(
               "Filter.AspectRatio",
               Res.Label_Ratio,
               "AspectRatio",
               null,
               Res.Tooltip_AspectRatio),
            new Binding(nameof(ActiveSizingPanel.IsCircularProfile))
            {
                Converter = new ConverterFromFunction<bool, Visibility>(isCircular => isCircular ? Visibility.Collapsed : Visibility.Visible),
            });
        pb.AddOverridableRow(
            "Roughness",
            Res.Label_Roughness,
            "Roughness",
            Res.Tooltip_Roughness);
        var densityRow = pb.AddOverridableRow(
            "Density",
            Res.Label_Density,
            "Density");
        var viscosityRow = pb.AddOverridableRow(
            "Viscosity",
            Res.Label_Viscosity,
            "Viscosity");

        // The density and viscosity rows are joined into one array so a single binding on
        // ShowDensityViscosityRows shows or hides both together.
        PanelBuilder.SetVisibility(
            densityRow.Concat(viscosityRow).ToArray(),
            new Binding(nameof(ActiveSizingPanel.ShowDensityViscosityRows))
            {
                Converter = new ConverterFromFunction<bool, Visibility>(show => show ? Visibility.Visible : Visibility.Collapsed),
            });

        this.ConstraintsSection.Children.Add(MakeSectionHeader(Res.Header_Constraints));
        this._constraintsGrid = MakeRowsGrid();
        this.ConstraintsSection.Children.Add(this._constraintsGrid);

        // Constraint ranges follow the profile: inner diameter appears only for circular sections,
        // width and height only for non-circular ones, so exactly one set is visible at a time.
        var cpb = new PanelBuilder(this._constraintsGrid, unitSettings);
        PanelBuilder.SetVisibility(
            cpb.AddRangeRow(
                "Filter.InnerDiameter",
                Res.Label_InnerDiameter,
                "InnerDiameter",
                Res.Tooltip_RestrictInnerDiameter),
            new Binding(nameof(ActiveSizingPanel.IsCircularProfile))
            {
                Converter = new ConverterFromFunction<bool, Visibility>(isCircular => isCircular ? Visibility.Visible : Visibility.Collapsed),
            });
        PanelBuilder.SetVisibility(
            cpb.AddRangeRow(
                "Filter.Width",
                Res.Label_Width,
                "Width",
                Res.Tooltip_RestrictWidth),
            new Binding(nameof(ActiveSizingPanel.IsCircularProfile))
            {
                Converter = new ConverterFromFunction<bool, Visibility>(isCircular => isCircular ? Visibility.Collapsed : Visibility.Visible),
            });
        PanelBuilder.SetVisibility(
            cpb.AddRangeRow(
                "Filter.Height",
                Res.Label_Height,
                "Height",
                Res.Tooltip_RestrictHeight),
            new Binding(nameof(ActiveSizingPanel.IsCircularProfile))
            {
                Converter = new ConverterFromFunction<bool, Visibility>(isCircular => isCircular ? Visibility.Collapsed : Visibility.Visible),
            });

        // The bottom row is appended after the constraints grid, inside the constraints section;
        // MakeBottomRow throws unless the current panel is active, so this method must run while
        // an ActiveSizingPanel is current.
        this.ConstraintsSection.Children.Add(this.MakeBottomRow());
        this.BuildBottomBar();
        this.BuildWarningOverlay();

        // Once the filter controls exist, the table is told its filtered rows changed so it
        // reflects the current filter state.
        if (this.CurrentPanel is ActiveSizingPanel active)
        {
            active.Table.NotifyFilteredRowsChanged();
        }

        this.SetToCurrentTheme();
    }

    internal void SetUnitSettings(UnitSettingsView view)
    {
        this._unitSettings = view;
        if (this.CurrentPanel is ActiveSizingPanel active)
        {
            // The table receives the active panel with the new settings, or null when the warning
            // panel is current, so it never holds a stale panel.
            this.tableControl.SetPanel(active, this._unitSettings);
        }
        else
        {
            this.tableControl.SetPanel(null, this._unitSettings);
        }
    }

    /// <summary>
    /// A panel of any other type leaves visibility and the table unchanged.
    /// </summary>
    private void ApplyPanelLayout(SizingPanels.SizingPanel panel)
    {
        if (panel is ActiveSizingPanel activePanel)
        {
            this.SubtitlePanel.Visibility = Visibility.Visible;
            this.SizingMethodSection.Visibility = Visibility.Visible;
            this.ConstraintsSection.Visibility = Visibility.Visible;
            this.tableControl.Visibility = Visibility.Visible;
            this.WarningOverlay.Visibility = Visibility.Collapsed;
            this.tableControl.SetPanel(activePanel, this._unitSettings);
            activePanel.DimensionsSwapped += OnDimensionsSwapped;
        }
        else if (panel is WarningSizingPanel)
        {
            this.SubtitlePanel.Visibility = Visibility.Collapsed;
            this.SizingMethodSection.Visibility = Visibility.Collapsed;
            this.ConstraintsSection.Visibility = Visibility.Collapsed;
            this.tableControl.Visibility = Visibility.Collapsed;
            this.WarningOverlay.Visibility = Visibility.Visible;
            // Clearing the table's panel and unit settings stops it from showing results of a
            // previous active panel behind the warning.
            this.tableControl.SetPanel(null, null);
        }
    }

    /// <summary>
    /// Raised by the active panel when width and height are swapped; the table's sort columns are
    /// swapped to match and the selected row is scrolled back into view.
    /// </summary>
    private void OnDimensionsSwapped()
    {
        this.tableControl.SwapSortColumns();
        this.tableControl.ScrollSelectedIntoView();
    }

    private Grid MakeBottomRow()
    {
        if (this.CurrentPanel is not ActiveSizingPanel panel)
        {
            throw new InvalidOperationException("can only set up with ActiveSizingPanel");
        }

        var row = new Grid { Margin = new Thickness(5) };

        var checkBox = new CheckBox { VerticalAlignment = VerticalAlignment.Center };
        checkBox.SetBinding(ToggleButton.IsCheckedProperty, new Binding($"{nameof(ActiveSizingPanel.Filter)}.{nameof(Models.SizeFilter.ShowOnlyFrontier)}"));
        // The negative left margin pulls the label against the checkbox, and Target lets the
        // label's access key focus the checkbox.
        var checkBoxLabel = new Label
        {
            Content = new AccessText { Text = Res.Label_HideStrictlyLarger, ToolTip = null }, VerticalAlignment = VerticalAlignment.Center,
            Margin = new Thickness(-10, 0, 0, 0),
            Target = checkBox,
            ToolTip = new ToolTip { Content = Res.Tooltip_HideStrictlyLarger },
        };
        var checkBoxPanel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Center };
        checkBoxPanel.Children.Add(checkBox);
        checkBoxPanel.Children.Add(checkBoxLabel);
        row.Children.Add(checkBoxPanel);

        var swapButton = new Button
        {
            ToolTip = new ToolTip { Content = Res.Tooltip_SwapDescription },
            HorizontalAlignment = HorizontalAlignment.Right,
            Padding = new Thickness(8, 4, 8, 4),
        };
        swapButton.SetBinding(ButtonBase.CommandProperty, new Binding(nameof(ActiveSizingPanel.SwapDimensionsCommand)));
        // Swapping dimensions is meaningful only for non-circular profiles, so the button
        // collapses for circular ones.
        PanelBuilder.SetVisibility(
            new FrameworkElement[] { swapButton },
            new Binding(nameof(ActiveSizingPanel.IsCircularProfile))
            {
                Converter = new ConverterFromFunction<bool, Visibility>(isCircular => isCircular ? Visibility.Collapsed : Visibility.Visible),
            });

        var content = new StackPanel { Orientation = Orientation.Horizontal };
        // Relative pack URI to an image resource in the add-in assembly, drawn at 16 by 16 beside
        // the label text.
        content.Children.Add(
            new Image
            {
                Source = new BitmapImage(new Uri("/Autodesk.Addin.MEPSizingCalculator;component/Images/SwapIcon.png", UriKind.Relative)), Width = 16, Height = 16, Stretch = System.Windows.Media.Stretch.Uniform, Margin = new Thickness(0, 0, 6, 0),
            });
        content.Children.Add(new AccessText { Text = Res.Tooltip_Swap, VerticalAlignment = VerticalAlignment.Center });
        swapButton.Content = content;
        row.Children.Add(swapButton);

        return row;
    }

    private static Border MakeSectionHeader(string text)
    {
        var border = new Border
        {
            Child = new Label { Content = text },
        };
        // A resource reference rather than a fixed brush, so the header background follows the
        // theme applied later.
        border.SetResourceReference(Border.BackgroundProperty, "AdskComponentSurface250BackgroundColor");
        return border;
    }

    /// <summary>
    /// Five columns: label, a second auto column, a star column, a middle auto column and another
    /// star column; the three auto columns carry SharedSizeGroup names so columns of the same group
    /// keep one width across both grids within a shared size scope.
    /// </summary>
    private static Grid MakeRowsGrid()
    {
        var grid = new Grid { Margin = new Thickness(5) };
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto, SharedSizeGroup = "PanelCol0" });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto, SharedSizeGroup = "PanelCol1" });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto, SharedSizeGroup = "PanelCol3" });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

        return grid;
    }

    private void BuildWarningOverlay()
    {
        // Cleared first because ResetInitializedPage does not empty the overlay, so a rebuild
        // would otherwise stack a second copy.
        this.WarningOverlay.Children.Clear();

        var panel = new StackPanel { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
        var title = new TextBlock { Text = Res.Warning_IncompatibleSelectionTitle, HorizontalAlignment = HorizontalAlignment.Center, TextAlignment = TextAlignment.Center, Margin = new Thickness(0, 0, 0, 16) }
                    .Apply(TextBlockProperties.SetVariant, TextVariant.Heading);
        panel.Children.Add(title);
        panel.Children.Add(
            new Image
            {
                Source = new BitmapImage(new Uri("/Autodesk.Addin.MEPSizingCalculator;component/Images/IncompatibleSelection.png", UriKind.Relative)),
                Width = 200,
                Height = 200,
                Stretch = System.Windows.Media.Stretch.Uniform,
                HorizontalAlignment = HorizontalAlignment.Center,
                Margin = new Thickness(0, 0, 0, 20),
            });

        var description = new TextBlock { HorizontalAlignment = HorizontalAlignment.Center, TextAlignment = TextAlignment.Center, TextWrapping = TextWrapping.Wrap, MaxWidth = 400 }
            .Apply(TextBlockProperties.SetVariant, TextVariant.Body);
        // The text binds to WarningSplashText of the current DataContext, which is set only when a
        // WarningSizingPanel is current and the overlay is visible.
        description.SetBinding(TextBlock.TextProperty, new Binding(nameof(SizingPanels.WarningSizingPanel.WarningSplashText)));
        panel.Children.Add(description);

        this.WarningOverlay.Children.Add(panel);
    }

    private void BuildBottomBar()
    {
        var notesBlock = new TextBlock { HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Center };
        var additionalInfoLink = new Hyperlink();
        additionalInfoLink.Click += (_, e) =>
        {
            var help = new ContextualHelp(ContextualHelpType.ContextId, AdditionalInfoContextId);
            help.Launch();
            // Marking the click handled stops the event from routing further once help has been
            // launched.
            e.Handled = true;
        };
        additionalInfoLink.Inlines.Add(new Run(Res.Button_AdditionalInfo));
        notesBlock.Inlines.Add(additionalInfoLink);
        this.BottomBar.Children.Add(notesBlock);

        var apply = new Button { Name = "ButtonApply", Content = Res.Button_Apply, HorizontalAlignment = HorizontalAlignment.Right }
                    .Apply(ButtonProperties.SetVariant, ButtonProperties.ButtonVariant.Brand);
        // A constant string built from nameof, which evaluates to "Apply.", so the three bindings
        // read Apply.Command, Apply.CouldApply and Apply.HintText from the current panel.
        const string applyPrefix = $"{nameof(this.CurrentPanel.Apply)}.";
        apply.SetBinding(ButtonBase.CommandProperty, new Binding($"{applyPrefix}{nameof(ApplyButtonState.Command)}"));
        apply.SetBinding(IsEnabledProperty, new Binding($"{applyPrefix}{nameof(ApplyButtonState.CouldApply)}"));
        apply.SetBinding(ToolTipProperty, new Binding($"{applyPrefix}{nameof(ApplyButtonState.HintText)}"));
        this.BottomBar.Children.Add(apply);
    }

    /// <summary>
    /// Called by Revit when the pane is registered: the page is the pane content, hidden until
    /// shown, docked with the viewer and at least 800 wide.
    /// </summary>
    public void SetupDockablePane(DockablePaneProviderData data)
    {
        data.FrameworkElement = this;
        data.VisibleByDefault = false;
        data.InitialState = new() { DockPosition = DockPosition.Viewer, MinimumWidth = 800 };
    }

    /// <summary>
    /// Light and Dark map directly; any other value falls back to Dark after a debug warning, so
    /// theming never fails on an unknown theme.
    /// </summary>
    private ThemeId RevitThemeToWeaveTheme(UITheme theme)
    {
        return theme switch
        {
            UITheme.Light => ThemeId.Light,
            UITheme.Dark => ThemeId.Dark,
            _ => DbgWarn.AndReturn(ThemeId.Dark, "unexpected theme"),
        };
    }

    public void SetToCurrentTheme()
    {
        ApplyTheme(this, this.RevitThemeToWeaveTheme(UIThemeManager.CurrentTheme));
    }

    /// <summary>
    /// Only UI theme changes are handled; other theme change types return without touching the
    /// page.
    /// </summary>
    public void OnThemeChanged(object sender, ThemeChangedEventArgs e)
    {
        if (e.ThemeChangedType != ThemeType.UITheme)
        {
            return;
        }

        var theme = UIThemeManager.CurrentTheme;

        ApplyTheme(this, this.RevitThemeToWeaveTheme(theme));
    }
}
