using System;
using Autodesk.Revit.GeneratedUi.Framework.Automation;
using Autodesk.Revit.GeneratedUi.Framework.DialogModel;

namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel
{
  /// <summary>
  /// This class groups two sub panels in separated ways. The IsExpanded
  /// value decides which one to show.
  /// </summary>
  public class ExpandablePanel : Layout
  {
    /// <summary>
    /// Collapsed by default, so FirstSubPanel is shown first.
    /// </summary>
    private bool _isExpanded = false;
    /// <summary>
    /// Gets or sets a value indicating whether the ExpandablePanel should display the FirstSubPanel or the SecondSubPanel.
    /// If true, the SecondSubPanel is visible, otherwise, the FirstSubPanel is visible.
    /// </summary>
    public bool IsExpanded
    {
      get => _isExpanded;
      set
      {
        // Toggling this swaps which sub-panel the view shows; neither panel is removed.
        if (_isExpanded != value)
        {
          _isExpanded = value;
          NotifyPropertyChanged();
        }
      }
    }

    private IItem? _firstSubPanel;
    /// <summary>
    /// The first panel to display when the ExpandablePanel is not expanded.
    /// </summary>
    public IItem? FirstSubPanel
    {
      get => _firstSubPanel;
      set
      {
        // Both sub-panels may be null; the view then has nothing to show for that state.
        if (_firstSubPanel != value)
        {
          _firstSubPanel = value;
          NotifyPropertyChanged();
        }
      }
    }

    private IItem? _secondSubPanel;
    /// <summary>
    /// The second panel to display when the ExpandablePanel is expanded.
    /// </summary>
    public IItem? SecondSubPanel
    {
      get => _secondSubPanel;
      set
      {
        if (_secondSubPanel != value)
        {
          _secondSubPanel = value;
          NotifyPropertyChanged();
        }
      }
    }

    private ExpandDirection _expandDirection;
    /// <summary>
    /// The direction the ExpandablePanel should expand.
    /// </summary>
    public ExpandDirection ExpandDirection
    {
      get => _expandDirection;
      set
      {
        if (_expandDirection != value)
        {
          _expandDirection = value;
          NotifyPropertyChanged();
        }
      }
    }

    /// <summary>
    /// The default anchors the bottom-right corner when the panel resizes the window.
    /// </summary>
    private WindowAnchorCorner _windowAnchorCorner = WindowAnchorCorner.BottomRight;
    /// <summary>
    /// The window corner the ExpandablePanel should anchor when the size changes
    /// </summary>
    public WindowAnchorCorner WindowAnchorCorner
    {
      get => _windowAnchorCorner;
      set
      {
        if (_windowAnchorCorner != value)
        {
          _windowAnchorCorner = value;
          NotifyPropertyChanged();
        }
      }
    }

    /// <inheritdoc />
    protected sealed override Type GetKnownType()
    {
      return typeof(ExpandablePanel);
    }
  }
}
