/*
 * A CheckBox that carries a category name, a description and two images as dependency properties,
 * so a template or binding can show them beside the check state. Each CLR property only wraps
 * GetValue and SetValue. All four properties share one change callback that does nothing and one
 * coerce callback that passes the value through.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MigrationCore
{
    internal class CategoryPanel : CheckBox
    {
        /// <summary>
        /// Name and description default to "CUIX" and bind two-way by default, so a binding that
        /// sets no Mode still writes edits back to its source.
        /// </summary>
        public static DependencyProperty CategoryNameProperty =
            DependencyProperty.Register("CategoryName", typeof(string), typeof(CategoryPanel),
                new FrameworkPropertyMetadata("CUIX", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    new PropertyChangedCallback(OnPropChanged), new CoerceValueCallback(CoerceProp)));

        public static readonly DependencyProperty CategoryDescriptionProperty =
            DependencyProperty.Register("CategoryDescription", typeof(string), typeof(CategoryPanel),
                new FrameworkPropertyMetadata("CUIX", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    new PropertyChangedCallback(OnPropChanged), new CoerceValueCallback(CoerceProp)));

        /// <summary>
        /// Both image properties default to null and flag measure and render as dirty on change, so
        /// swapping an icon re-measures and redraws the control.
        /// </summary>
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon", typeof(ImageSource), typeof(CategoryPanel),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender,
                    new PropertyChangedCallback(OnPropChanged), new CoerceValueCallback(CoerceProp)));

        public static readonly DependencyProperty GreyIconProperty =
            DependencyProperty.Register("GreyIcon", typeof(ImageSource), typeof(CategoryPanel),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender,
                    new PropertyChangedCallback(OnPropChanged), new CoerceValueCallback(CoerceProp)));

        public string CategoryDescription
        {
            get { return (string)GetValue(CategoryDescriptionProperty); }
            set { SetValue(CategoryDescriptionProperty, value); }
        }

        public ImageSource Icon
        {
            get { return (ImageSource)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public ImageSource GreyIcon
        {
            get { return (ImageSource)GetValue(GreyIconProperty); }
            set { SetValue(GreyIconProperty, value); }
        }

        public string CategoryName
        {
            get { return GetValue(CategoryNameProperty) as string; }
            set { SetValue(CategoryNameProperty, value); }
        }

        private static void OnPropChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { }

        /// <summary>
        /// Returns value unchanged, so whatever is set is stored as given, null included.
        /// </summary>
        private static object CoerceProp(DependencyObject d, object value)
        {
            return value;
        }
    }
}
