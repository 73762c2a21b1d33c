/*
 * A color picker control that keeps a Color dependency property in step with separate Red, Green
 * and Blue byte properties, and raises a bubbling ColorChanged routed event. Setting Color pushes
 * its channels into Red, Green and Blue. Setting any channel rebuilds Color from its current value
 * with that channel replaced. The cycle stops because WPF runs a change callback only when the
 * value actually differs, so writing back equal values does nothing more. Alpha is taken from
 * Color and never changed by the channel properties.
 */
using System.Windows;
using System.Windows.Controls;

namespace FabSettings
{
    /// <summary>
    /// Interaction logic for ColorPickerUserControl.xaml
    /// </summary>
    public partial class ColorPickerUserControl : UserControl
    {
        #region Dependency Properties

        /// <summary>
        /// All four are registered in the static constructor, each with a change callback that
        /// keeps the others consistent.
        /// </summary>
        public static DependencyProperty ColorProperty;
        public static DependencyProperty RedProperty;
        public static DependencyProperty GreenProperty;
        public static DependencyProperty BlueProperty;

        #endregion

        #region Routed Events

        /// <summary>
        /// Bubbling lets ancestors of the control handle color changes as well as the control
        /// itself.
        /// </summary>
        public static readonly RoutedEvent ColorChangedEvent =
            EventManager.RegisterRoutedEvent("ColorChanged",
                RoutingStrategy.Bubble,
                typeof(RoutedPropertyChangedEventHandler<System.Windows.Media.Color>),
                typeof(ColorPickerUserControl));

        #endregion

        #region Class Constructor

        static ColorPickerUserControl()
        {
            // No default value is given, so Color starts as default(Color), with all four channels
            // zero, which matches the byte properties' zero defaults.
            ColorProperty = DependencyProperty.Register("Color",
                typeof(System.Windows.Media.Color), typeof(ColorPickerUserControl), new FrameworkPropertyMetadata(
                    OnColorChanged
                ));

            RedProperty = DependencyProperty.Register("Red",
                typeof(byte), typeof(ColorPickerUserControl), new FrameworkPropertyMetadata(
                    OnColorRGBChanged
                ));

            GreenProperty = DependencyProperty.Register("Green",
                typeof(byte), typeof(ColorPickerUserControl), new FrameworkPropertyMetadata(
                    OnColorRGBChanged
                ));

            BlueProperty = DependencyProperty.Register("Blue",
                typeof(byte), typeof(ColorPickerUserControl), new FrameworkPropertyMetadata(
                    OnColorRGBChanged
                ));
        }

        #endregion

        public ColorPickerUserControl()
        {
            InitializeComponent();
        }

        #region Properties

        public System.Windows.Media.Color Color
        {
            get { return (System.Windows.Media.Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        public byte Red
        {
            get { return (byte)GetValue(RedProperty); }
            set { SetValue(RedProperty, value); }
        }

        public byte Green
        {
            get { return (byte)GetValue(GreenProperty); }
            set { SetValue(GreenProperty, value); }
        }

        public byte Blue
        {
            get { return (byte)GetValue(BlueProperty); }
            set { SetValue(BlueProperty, value); }
        }

        #endregion

        #region Public Events

        public event RoutedPropertyChangedEventHandler<System.Windows.Media.Color> ColorChanged
        {
            add { AddHandler(ColorChangedEvent, value); }
            remove { RemoveHandler(ColorChangedEvent, value); }
        }

        /// <summary>
        /// Raises ColorChanged with the old and new colors. It is called only after Red, Green and
        /// Blue have been updated, so handlers see matching channel values.
        /// </summary>
        void OnColorChanged(System.Windows.Media.Color oldValue, System.Windows.Media.Color newValue)
        {
            RoutedPropertyChangedEventArgs<System.Windows.Media.Color> arg 
                = new RoutedPropertyChangedEventArgs<System.Windows.Media.Color>(oldValue, newValue);
            arg.RoutedEvent = ColorPickerUserControl.ColorChangedEvent;
            RaiseEvent(arg);
        }

        #endregion

        #region Private Members

        System.Nullable<System.Windows.Media.Color> previousColor = null;

        private static void OnColorChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ColorPickerUserControl colorPickerUC
                = (ColorPickerUserControl)sender;

            System.Windows.Media.Color oldColor = (System.Windows.Media.Color)e.OldValue;
            System.Windows.Media.Color color = (System.Windows.Media.Color)e.NewValue;

            // Each assignment fires OnColorRGBChanged only if the byte differs. That callback
            // reads Color, which already holds the new value, so it writes back an equal color and
            // the cycle ends.
            colorPickerUC.Red = color.R;
            colorPickerUC.Green = color.G;
            colorPickerUC.Blue = color.B;

            colorPickerUC.previousColor = oldColor;
            colorPickerUC.OnColorChanged(oldColor, color);
        }

        private static void OnColorRGBChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ColorPickerUserControl colorPickerUC
                = (ColorPickerUserControl)sender;
            System.Windows.Media.Color color = colorPickerUC.Color;
            // Example: with Color at (A255, R10, G20, B30), setting Green to 200 yields (A255,
            // R10, G200, B30). Assigning that to Color raises ColorChanged once.
            if (e.Property == ColorPickerUserControl.RedProperty)
                color.R = (byte)e.NewValue;
            else if (e.Property == ColorPickerUserControl.GreenProperty)
                color.G = (byte)e.NewValue;
            else if (e.Property == ColorPickerUserControl.BlueProperty)
                color.B = (byte)e.NewValue;

            colorPickerUC.Color = color;
        }

        #endregion
    }
}
