using Autodesk.Revit.GeneratedUi.Framework.ViewModel;
using Autodesk.Weave.Wpf.ElementProperties;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Autodesk.Revit.GeneratedUi.Generator.Wpf.Helpers
{
	/// <summary>
	/// Lays out a Stack's grid children as one row per child when vertical or one column per child
	/// when horizontal.
	/// </summary>
	internal static class StackHelper
	{
		private static readonly SpacingToSpacingConverter SpacingConverter = new();

		internal static void InitializeStack(Grid grid, Autodesk.Revit.GeneratedUi.Framework.ViewModel.Stack stack)
		{
			// Clear existing definitions
			grid.RowDefinitions.Clear();
			grid.ColumnDefinitions.Clear();

			// Determine orientation
			if (stack.Orientation == Autodesk.Revit.GeneratedUi.Framework.ViewModel.Orientation.Vertical)
			{
				SetupVerticalStackLayout(grid, stack);
			}
			else // Horizontal
			{
				SetupHorizontalStackLayout(grid, stack);
			}

			// Apply spacing
			grid.SetBinding(Weave.Wpf.ElementProperties.PanelProperties.SpacingProperty,
				new Binding(nameof(Framework.ViewModel.Stack.Spacing)) { Converter = SpacingConverter });
		}

		private static void SetupVerticalStackLayout(Grid grid, Autodesk.Revit.GeneratedUi.Framework.ViewModel.Stack stack)
		{
			// Create a single column for the vertical stack
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

			// Create a row for each child with appropriate sizing
			foreach (FrameworkElement child in grid.Children)
			{
				// Children without an Item as DataContext get no row of their own and keep their
				// current row index.
				if (child.DataContext is not Item item)
				{ continue; }

				// Determine if child should stretch or size to content
				bool isStretched = stack.GetIsStretched(item);

				// A stretched child takes a star share of leftover height; others size to their
				// content.
				GridLength rowHeight = new GridLength(1,
					isStretched ? GridUnitType.Star : GridUnitType.Auto);

				// Create row with shared size group if specified
				string sharedSizeGroup = stack.GetSharedSizeGroup(item);
				// An empty or null group name means the row is not shared; sharing only works
				// inside a scope with Grid.IsSharedSizeScope set.
				if (string.IsNullOrEmpty(sharedSizeGroup))
				{
					grid.RowDefinitions.Add(new RowDefinition { Height = rowHeight });
				}
				else
				{
					grid.RowDefinitions.Add(new RowDefinition { Height = rowHeight, SharedSizeGroup = sharedSizeGroup });
				}

				// Set the child's row position
				Grid.SetRow(child, grid.RowDefinitions.Count - 1);
			}
		}

		private static void SetupHorizontalStackLayout(Grid grid, Autodesk.Revit.GeneratedUi.Framework.ViewModel.Stack stack)
		{
			// Create a single row for the horizontal stack
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			// Create a column for each child with appropriate sizing
			foreach (FrameworkElement child in grid.Children)
			{
				// Children without an Item as DataContext get no column and keep their current
				// column index.
				if (child.DataContext is not Item item)
				{ continue; }

				// Determine if child should stretch or size to content
				bool isStretched = stack.GetIsStretched(item);

				// A stretched child takes a star share of leftover width; others size to their
				// content.
				GridLength colWidth = new GridLength(1,
					isStretched ? GridUnitType.Star : GridUnitType.Auto);

				// Create column with shared size group if specified
				string sharedSizeGroup = stack.GetSharedSizeGroup(item);
				// An empty or null group name means the column is not shared with other grids.
				if (string.IsNullOrEmpty(sharedSizeGroup))
				{
					grid.ColumnDefinitions.Add(new ColumnDefinition { Width = colWidth });
				}
				else
				{
					grid.ColumnDefinitions.Add(new ColumnDefinition { Width = colWidth, SharedSizeGroup = sharedSizeGroup });
				}

				// Set the child's column position
				Grid.SetColumn(child, grid.ColumnDefinitions.Count - 1);
			}
		}
	}
}
