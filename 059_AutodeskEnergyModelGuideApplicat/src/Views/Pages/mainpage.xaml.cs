/*
 * Page placed in a Revit dockable pane that runs the guide as a wizard, showing one step page at a
 * time in Frame_Current. The constructor only loads XAML, and EnsureInitialized later builds the
 * view model, sets it as DataContext and lists one factory per step. Step pages are created on
 * first request, cached and given the same view model. Changes to CurrentStepIndex swap the frame
 * content, and SetupDockablePane sets how the pane first appears.
 */
using Autodesk.EnergyModelGuide.Application.Models;
using Autodesk.EnergyModelGuide.Application.Revit;
using Autodesk.EnergyModelGuide.Application.ViewModels;
using Autodesk.Weave.Wpf;
using Autodesk.Revit.UI;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.EnergyModelGuide.Application.Views.Pages;

/// <summary>
/// Interaction logic for MainPage.xaml
/// </summary>
public partial class MainPage : Page, IDockablePaneProvider
{
    #region public properties
    public MainPageViewModel ViewModel { get; private set; }
    #endregion

    #region private field members
    /// <summary>
    /// Parallel to _pageFactories; a null slot means that step's page has not been built yet.
    /// </summary>
    private Page[] _allPages;
    private Func<Page>[] _pageFactories;
    private bool _isInitialized;
    #region private ui member fields
    #endregion
    #endregion

    #region constructor
    /// <summary
    /// 
    /// 
    /// >
    /// Constructor
    /// </summary>
    /// 
    /// 
    /// <
    public MainPage()
    {
        InitializeComponent();
    }
    #endregion

    #region methods for public properties

    #endregion
    #region methods

    #endregion

    #region class template methods
    // Call this only after the pane has been activated (shown) by the user.
    public void EnsureInitialized()
    {
        // Repeated calls do nothing, so the view model, its handler and the page cache are built
        // only once.
        if (_isInitialized)
            return;

        ViewModel = new MainPageViewModel();
        ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        DataContext = ViewModel;

        _pageFactories =
        [
            () => new IntroPage(),
            () => new SetupLinkedModels(),
            () => new Setup3dView(),
            () => new CreateAddElements(),
            () => new CreateConstructions(),
            () => new CreateBuildingSpaces(),
            () => new ValidatePage()
        ];

        _allPages = new Page[_pageFactories.Length];

        // Seven factories give FinalStepIndex 6.
        ViewModel.FinalStepIndex = _pageFactories.Length - 1;
        Frame_Current.Content = GetOrCreatePage(ViewModel.CurrentStepIndex);

        _isInitialized = true;
    }

    private Page GetOrCreatePage(int index)
    {
        // Applies a defensive check against a potential nullreference exception
        if (_allPages == null || _pageFactories == null)
            return new Page();

        // An out-of-range index such as -1 or 7 falls back to 0, showing IntroPage.
        if (index < 0 || index >= _allPages.Length)
            index = 0;

        if (_allPages[index] == null)
        {
            _allPages[index] = _pageFactories[index]();
            // Every step shares one view model, so all bindings read the same state.
            _allPages[index].DataContext = ViewModel;
        }

        return _allPages[index];
    }
    #endregion

    #region Revit IDockablePaneProvider
    public void SetupDockablePane(DockablePaneProviderData data)
    {
        data.FrameworkElement = this;
        // Docks on the right, tabbed behind the Project Browser, at least 356 wide.
        data.InitialState = new DockablePaneState
        {
            DockPosition = DockPosition.Right,
            TabBehind = DockablePanes.BuiltInDockablePanes.ProjectBrowser,
            MinimumWidth = 356
        };
        // The pane starts hidden until the user opens it.
        data.VisibleByDefault = false;
    }
    #endregion
    #region event handlers
    private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (_allPages == null)
            return; // guard against early events before init

        // Only the upper bound is checked here; a negative index reaches GetOrCreatePage, which
        // falls back to step 0.
        if (e.PropertyName == nameof(MainPageViewModel.CurrentStepIndex)
            && ViewModel != null
            && ViewModel.CurrentStepIndex < _allPages.Length)
        {
            Frame_Current.Content = GetOrCreatePage(ViewModel.CurrentStepIndex);
        }
    }

    private void TextBlock_Click(object sender, RoutedEventArgs e)
    {
        // Before EnsureInitialized, ViewModel is null and the click does nothing.
        ViewModel?.ShowViewsCommand.Execute(null);
    }

    #endregion
}
