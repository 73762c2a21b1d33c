/*
 * A control holding two sub-panel Items with a spacing and an expand direction. Toggling
 * IsExpanded arms a one-time handler on the hosting window. On the next window resize, that
 * handler shifts the window so the chosen anchor corner stays fixed on screen. Expanding and
 * collapsing are handled the same way.
 */
using Autodesk.Revit.GeneratedUi.Framework.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using ExpandDirection = Autodesk.Revit.GeneratedUi.Framework.ViewModel.ExpandDirection;

namespace Autodesk.Revit.GeneratedUi.Generator.Wpf
{
	/// <summary>
	/// Interaction logic for ExpandablePanel.xaml
	/// </summary>
	public partial class ExpandablePanel : Control
	{
		/// <summary>
		/// Defaults to false, and every change is routed to the instance's virtual
		/// OnIsExpandedChanged.
		/// </summary>
		public static readonly DependencyProperty IsExpandedProperty =
			DependencyProperty.Register(nameof(IsExpanded), typeof(bool), typeof(ExpandablePanel),
			new PropertyMetadata(defaultValue: false, propertyChangedCallback: OnIsExpandedChanged));

		private static void OnIsExpandedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ExpandablePanel ep)
			{
				ep.OnIsExpandedChanged((bool)e.OldValue, (bool)e.NewValue);
			}
		}

		public bool IsExpanded
		{
			get => (bool)GetValue(IsExpandedProperty);
			set => SetValue(IsExpandedProperty, value);
		}

		/// <summary>
		/// FirstSubPanel and SecondSubPanel only store values and have no change callbacks.
		/// </summary>
		public static readonly DependencyProperty FirstSubPanelProperty =
			DependencyProperty.Register(nameof(FirstSubPanel), typeof(Item), typeof(ExpandablePanel),
			new PropertyMetadata(defaultValue: null, propertyChangedCallback: null));

		public Item FirstSubPanel
		{
			get => (Item)GetValue(FirstSubPanelProperty);
			set => SetValue(FirstSubPanelProperty, value);
		}

		public static readonly DependencyProperty SecondSubPanelProperty =
			DependencyProperty.Register(nameof(SecondSubPanel), typeof(Item), typeof(ExpandablePanel),
			new PropertyMetadata(defaultValue: null, propertyChangedCallback: null));

		public Item SecondSubPanel
		{
			get => (Item)GetValue(SecondSubPanelProperty);
			set => SetValue(SecondSubPanelProperty, value);
		}

		public static readonly DependencyProperty SpacingProperty =
			DependencyProperty.Register(nameof(Spacing), typeof(Spacing), typeof(ExpandablePanel),
			new PropertyMetadata(defaultValue: Spacing.Medium, propertyChangedCallback: null));

		public Spacing Spacing
		{
			get => (Spacing)GetValue(SpacingProperty);
			set => SetValue(SpacingProperty, value);
		}

		public static readonly DependencyProperty ExpandDirectionProperty =
			DependencyProperty.Register(nameof(ExpandDirection), typeof(ExpandDirection), typeof(ExpandablePanel),
			new PropertyMetadata(defaultValue: ExpandDirection.Down, propertyChangedCallback: null));

		public ExpandDirection ExpandDirection
		{
			get => (ExpandDirection)GetValue(ExpandDirectionProperty);
			set => SetValue(ExpandDirectionProperty, value);
		}

		/// <summary>
		/// Defaults to BottomRight, the corner that stays in place when expanding or collapsing
		/// resizes the window; None disables the shift.
		/// </summary>
		public static readonly DependencyProperty WindowAnchorCornerProperty =
			DependencyProperty.Register(nameof(WindowAnchorCorner), typeof(WindowAnchorCorner), typeof(ExpandablePanel),
			new PropertyMetadata(defaultValue: WindowAnchorCorner.BottomRight, propertyChangedCallback: null));

		public WindowAnchorCorner WindowAnchorCorner
		{
			get => (WindowAnchorCorner)GetValue(WindowAnchorCornerProperty);
			set => SetValue(WindowAnchorCornerProperty, value);
		}



		public ExpandablePanel()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Throws if the panel is not yet inside a window, so the value must not change before the
		/// panel is attached. Removing the handler before adding it keeps exactly one subscription,
		/// even if the value toggles several times before a resize arrives.
		/// </summary>
		protected virtual void OnIsExpandedChanged(bool oldValue, bool newValue)
		{
			var window = Window.GetWindow(this);
			if (window is null)
			{
				throw new InvalidOperationException("ExpandablePanel must be inside a window.");
			}
			window.SizeChanged -= Dialog_SizeChanged;
			window.SizeChanged += Dialog_SizeChanged;
		}

		/// <summary>
		/// Detaches itself on the first size change, so only the resize that follows a toggle moves
		/// the window and later user resizes are left alone.
		/// </summary>
		private void Dialog_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (sender is Window window)
			{
				window.SizeChanged -= Dialog_SizeChanged;
				if (WindowAnchorCorner == WindowAnchorCorner.None)
				{
					return;
				}

				// Example: growing from 300 to 420 high with the BottomRight anchor gives a
				// deltaHeight of 120, so Top moves up by 120 and the bottom edge stays where it
				// was. Shrinking gives a negative delta and moves the window down.
				var deltaHeight = e.NewSize.Height - e.PreviousSize.Height;
				var deltaWidth = e.NewSize.Width - e.PreviousSize.Width;
				switch (WindowAnchorCorner)
				{
					case WindowAnchorCorner.BottomRight:
						window.Top -= deltaHeight;
						window.Left -= deltaWidth;
						break;
					case WindowAnchorCorner.BottomLeft:
						window.Top -= deltaHeight;
						break;
					case WindowAnchorCorner.TopRight:
						window.Left -= deltaWidth;
						break;
					// TopLeft needs no move, because changing the size keeps Top and Left
					// unchanged.
					case WindowAnchorCorner.TopLeft:
						break;
					default:
						break;
				}
			}
		}
	}
}
