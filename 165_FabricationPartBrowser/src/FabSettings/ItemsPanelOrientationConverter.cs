/*
 * Chooses the layout orientation of a tree view item's children from the type of that item's
 * header.
 */
using FabricationPartBrowser.Modules;
using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace FabSettings
{
  [ValueConversion(typeof(ItemsPresenter), typeof(Orientation))]
  public class ItemsPanelOrientationConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter,
    System.Globalization.CultureInfo culture)
    {
      ItemsPresenter itemsPresenter = value as ItemsPresenter;
      // Binding.DoNothing leaves the target's current orientation untouched when the value is not
      // a presenter inside a TreeViewItem template.
      if (itemsPresenter == null)
      {
        return Binding.DoNothing;
      }

      TreeViewItem treeViewItem = itemsPresenter.TemplatedParent as TreeViewItem;
      if (treeViewItem == null)
      {
        return Binding.DoNothing;
      }

      // A header that is not a ServicePalette, including a null header, gives Vertical.
      ServicePalette servicePalette = treeViewItem.Header as ServicePalette;

      // Show the sub-nodes for headers (existing palettes) in a horizontal list
      // Show the sub-nodes for items (insertable items) in a vertical list
      if (servicePalette != null)
      {
        return Orientation.Horizontal;
      }
      else
      {
        return Orientation.Vertical;
      }
    }

    /// <summary>
    /// The binding is one-way only; converting back always throws.
    /// </summary>
    public object ConvertBack(
    object value,
    Type targetType,
    object parameter,
    System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException("Cannot convert back.");
    }
  }
}
