/*
 * Shows the energy analysis settings of a Revit document in a dialog and edits them inside one
 * transaction group that is started when the dialog opens. Edits go through SettingsWrapper's
 * transaction batch. Before a separate Revit dialog is opened, the batch is committed and then
 * restarted. OK commits the batch and assimilates the group into one undoable change. Closing the
 * dialog any other way rolls back whatever is still open. A combined mode combo box chooses
 * between two pages shown in Frame_Current, and those pages build their rows through
 * MakeSettingsGridBuilder.
 */
namespace EnergyAnalysis.Dialogs.EnergySettings;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.UI;
using System;
using System.ComponentModel;
using System.Linq;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Util;
using App = Autodesk.Revit.ApplicationServices.Application;
using Binding = System.Windows.Data.Binding;
using ComboBox = System.Windows.Controls.ComboBox;
using Grid = System.Windows.Controls.Grid;

public partial class EnergySettingsDialog
{
  /// <summary>
  /// Started in the constructor before SettingsWrapper exists, so every batch the wrapper commits
  /// lands inside it until OK assimilates it or closing rolls it back.
  /// </summary>
  private readonly TransactionGroup
    _transactionGroup;

  private readonly ResourceManager
    _resourceManager;

  public ElementWrapper<EnergyDataSettings> SettingsWrapper
  {
    get;
    init;
  }

  public Document Document
  {
    get => SettingsWrapper.Element.Document;
  }

  public EnergySettingsDialog(Document doc)
  {
    InitializeComponent();

    // Parenting to Revit's main window keeps the dialog owned by Revit.
    var uiApp = new UIApplication(doc.Application);
    SetParent(uiApp.MainWindowHandle);

    var assembly = GetType().Assembly;
    _resourceManager = new ResourceManager("EnergyAnalysis.Properties.Resources", assembly);

    // The group must be started before the wrapper is created, so that any batch the wrapper opens
    // is nested in the group.
    _transactionGroup = new(doc, Properties.Resources.StringEnergySettingsTransactionGroupName);
    _transactionGroup.Start();
    SettingsWrapper = new(EnergyDataSettings.GetEnergyDataSettings(doc), Properties.Resources.tringEnergySettingsTransactionName);

    // The ExtendedMode is composed of more than the exiting Revit BuiltInParameters.
    // So we created a pseudo BuiltInParameter for this combo box (all the rest are generated from Revit)

    var comboBoxMode = new ComboBox
    {
      Name = "Mode",
      ItemsSource = Enum.GetValues<ExtendedMode>(),
      HorizontalContentAlignment = System.Windows.HorizontalAlignment.Stretch,
    };

    var itemFactory = new FrameworkElementFactory(typeof(TextBlock));
    // The binding has no path, so the converter receives the ExtendedMode item itself and turns it
    // into a localized label.
    itemFactory.SetBinding(TextBlock.TextProperty, new Binding
    {
      Converter = new EnumToDisplayStringConverter<ExtendedMode>(_resourceManager),
    });
    comboBoxMode.ItemTemplate = new DataTemplate
    {
      VisualTree = itemFactory,
    };

    // Binds to this dialog's ExtendedMode property rather than to a Revit parameter. Choosing an
    // item runs the setter, which rewrites AnalysisType and ExportCategory. The items carry no
    // SelectedValuePath, so SelectedValue is the enum value itself.
    comboBoxMode.SetBinding(Selector.SelectedValueProperty, new Binding(nameof(ExtendedMode))
    {
      Source = this,
      Mode = BindingMode.TwoWay,
    });

    // The mode combo box goes in row 1 under the header text block, which is placed in row 0
    // below.
    Grid.SetRow(comboBoxMode, 1);
    Grid.SetColumn(comboBoxMode, 0);
    propGrid.Children.Add(comboBoxMode);

    var textBlockMode = new TextBlock
    {
      Text = Properties.Resources.StringEnergySettingsHeader_Mode,
      ToolTip = SettingsGridBuilder.MakeToolTip(
        _resourceManager, BuiltInParameter.RBS_ENERGY_ANALYSIS_MODE),
    };

#pragma warning disable format
    Autodesk.Weave.Wpf.ElementProperties.TextBlockProperties.SetVariant(textBlockMode, Autodesk.Weave.Wpf.ElementProperties.TextVariant.TaskDialogMainInstruction);
#pragma warning restore format

    Grid.SetRow(textBlockMode, 0);
    Grid.SetColumn(textBlockMode, 0);
    propGrid.Children.Add(textBlockMode);

    // Picks the first page from the document's current AnalysisType, so the frame matches the
    // stored settings before the user changes anything.
    RefreshFrame();

    // Escape goes through Close, so Dialog_Closing rolls back all edits, the same as Cancel.
    PreviewKeyDown += (s, e) =>
    {
      if (e.Key == System.Windows.Input.Key.Escape)
      {
        Close();
      }
    };
  }

  protected override bool OnContextHelp()
  {
    var help = new ContextualHelp(ContextualHelpType.ChmFile, "HDialog_HostObj_EnergySettingsHelp");
    help.Launch();
    return true;
  }

  /// <summary>
  /// Plain integer casts between a category enum and an element id. ElementIdToBuiltInCategory
  /// reverses this, so a value like OST_Rooms survives the round trip through ExportCategory.
  /// </summary>
  public static ElementId BuiltInCategoryToElementId(BuiltInCategory builtInCategory)
  {
    return new ElementId((int)builtInCategory);
  }

  public static BuiltInCategory ElementIdToBuiltInCategory(ElementId elementId)
  {
    return (BuiltInCategory)elementId.Value;
  }

  public void Button_ShowConceptualTypesDialog(object sender, RoutedEventArgs e)
  {
    // The batch is committed before the other dialog opens and restarted afterwards, so that
    // dialog works on the current state. Its own changes still fall inside _transactionGroup.
    SettingsWrapper.TransactionBatch.Commit();
    ElemAttribDialogUtil.ShowConcetualTypesDialog(SettingsWrapper.Element.Document);
    SettingsWrapper.ReStartBatch();
  }

  public void Button_ShowSchematicTypesDialog(object sender, RoutedEventArgs e)
  {
    SettingsWrapper.TransactionBatch.Commit();
    ElemAttribDialogUtil.ShowShematicTypesDialog(SettingsWrapper.Element.Document);
    SettingsWrapper.ReStartBatch();
  }

  private static T WarnAndThen<T>(string message, T t)
  {
    App.PostInHouseDbgWarn(message);
    return t;
  }

  // ShowInsights has more modes than Revit, so we can't just write to the existing parameters.
  // But we will get changed.
  // The string resources are sort of magic since it uses the name of the enums and the names have
  // some match with the exiting resources.

  public ExtendedMode ExtendedMode
  {
    get
    {
      // Derives the combined mode from two stored values. Schematic with Rooms as the export
      // category gives Rooms, and Schematic with MEP spaces gives Spaces. Both conceptual analysis
      // types give ConceptualMassesAndBuildingElements. Anything else, such as Schematic with
      // another category, posts a debug warning and falls back to
      // ConceptualMassesAndBuildingElements.
      var analysisMode = SettingsWrapper.Element.AnalysisType;
      var category = ElementIdToBuiltInCategory(SettingsWrapper.Element.ExportCategory);

      var extendedMode =
        analysisMode switch
        {
          AnalysisMode.Schematic
          when category == BuiltInCategory.OST_Rooms =>
            ExtendedMode.Rooms,

          AnalysisMode.Schematic
          when category == BuiltInCategory.OST_MEPSpaces =>
            ExtendedMode.Spaces,

          AnalysisMode.ConceptualMassAndBuildingElement =>
            ExtendedMode.ConceptualMassesAndBuildingElements,

          AnalysisMode.Conceptual =>
            ExtendedMode.ConceptualMassesAndBuildingElements,

          _ =>
            WarnAndThen("unexpected configuration", 
              ExtendedMode.ConceptualMassesAndBuildingElements),
        };

      return extendedMode;
    }

    set
    {
      // Skipping an unchanged value avoids an empty transaction when the binding writes back the
      // same selection.
      if (value != ExtendedMode)
      {
        SettingsWrapper.TryTransaction(() =>
        {
          switch (value)
          {
            // Only AnalysisType is written here; ExportCategory keeps its previous value, which
            // the getter ignores for conceptual modes.
            case ExtendedMode.ConceptualMassesAndBuildingElements:
              SettingsWrapper.Element.AnalysisType = AnalysisMode.ConceptualMassAndBuildingElement;
              break;

            case ExtendedMode.Rooms:
              SettingsWrapper.Element.AnalysisType = AnalysisMode.Schematic;
              SettingsWrapper.Element.ExportCategory = BuiltInCategoryToElementId(BuiltInCategory.OST_Rooms);
              break;

            case ExtendedMode.Spaces:
              SettingsWrapper.Element.AnalysisType = AnalysisMode.Schematic;
              SettingsWrapper.Element.ExportCategory = BuiltInCategoryToElementId(BuiltInCategory.OST_MEPSpaces);
              break;

            default:
              App.PostInHouseDbgWarn("ExtendedMode unexpected value");
              break;
          }
          // Runs after the new AnalysisType is written, so the frame switches to the page that
          // matches it.
          RefreshFrame();
        });
      }
    }
  }


  public class EnumToDisplayStringConverter<T>(ResourceManager resourceManager) : IValueConverter
    where T : Enum
  {
    public object? Convert(object value, Type targetType, object? parameter,
      System.Globalization.CultureInfo culture)
    {
      // Builds the resource key from the enum type and member name. For example,
      // ExtendedMode.Rooms looks up "StringEnergySettingsEnum_ExtendedMode_Rooms"; a missing key
      // yields null.
      return resourceManager.GetString(
        "StringEnergySettingsEnum_" + typeof(T).Name + "_"
        + Enum.GetName(typeof(T), value));
    }

    public object? ConvertBack(object value, Type targetType, object? parameter,
      System.Globalization.CultureInfo culture)
    {
      App.PostInHouseDbgWarn("Only works 1 way");
      throw new System.NotSupportedException();
    }
  }

  private void RefreshFrame()
  {
    // Each page is created once, on first use, and then kept. Switching modes back and forth
    // reuses the same page and its controls, and Content is reassigned only when a different page
    // is showing.
    switch (SettingsWrapper.Element.AnalysisType)
    {
      case AnalysisMode.Conceptual:
      case AnalysisMode.ConceptualMassAndBuildingElement:
        if (Frame_Current.Content == null || Frame_Current.Content != _conceptualMassesAndBuildingElementsPage)
        {
          _conceptualMassesAndBuildingElementsPage ??= new (this);
          Frame_Current.Content = _conceptualMassesAndBuildingElementsPage;
        }
        break;

      case AnalysisMode.Schematic:
        if (Frame_Current.Content == null || Frame_Current.Content != _roomsOrSpacesPage)
        {
          _roomsOrSpacesPage ??= new (this);
          Frame_Current.Content = _roomsOrSpacesPage;
        }
        break;

      default:
        App.PostInHouseDbgWarn("unexpected AnalysisType");
        break;
    }
  }

  private RoomsOrSpaces 
    _roomsOrSpacesPage;

  private ConceptualMassesAndBuildingElements
    _conceptualMassesAndBuildingElementsPage;

  private void BtnOk_Click(object sender, RoutedEventArgs e)
  {
    SettingsWrapper.TransactionBatch.Commit();
    // Assimilate merges the committed batches into one undo entry. After this neither the batch
    // nor the group is started, so Dialog_Closing rolls nothing back.
    _transactionGroup.Assimilate().ExpectCommitted();
    Close();
  }

  private void BtnCancel_Click(object sender, RoutedEventArgs e)
  {
    Close();
  }

  private void Dialog_Closing(object sender, CancelEventArgs e)
  {
    // Both checks matter: Cancel or Escape leave the batch and the group open, while OK leaves
    // neither open.
    if (SettingsWrapper.TransactionBatch.HasStarted())
    {
      SettingsWrapper.TransactionBatch.RollBack();
    }
    if (_transactionGroup.HasStarted())
    {
      _transactionGroup.RollBack();
    }
  }

  /// <summary>
  /// Hands pages the dialog's resource manager and the shared SettingsWrapper, so every row edits
  /// the same element inside the same batch.
  /// </summary>
  public SettingsGridBuilder MakeSettingsGridBuilder(Grid propGrid)
  {
    var result = new SettingsGridBuilder
    {
      PropGrid = propGrid,
      ResourceManager = _resourceManager,
      SettingsWrapper = SettingsWrapper,
    };

    return result;
  }
}
