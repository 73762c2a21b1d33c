using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace MigrationCore
{
    /// <summary>
    /// A WPF Freezable holding one migration category's text, icons and check state, so bindings
    /// see changes through dependency properties.
    /// </summary>
    internal class CategoryItem : Freezable
    {
        /// <summary>
        /// All parameters are optional because CreateInstanceCore needs a parameterless
        /// construction path; the defaults give an enabled, checked CONTENT1 item with empty ID and
        /// name.
        /// </summary>
        public CategoryItem(CategoryType type = CategoryType.CONTENT1, string ID = "", string name = "", string description = "", bool isEnabled = true, bool isChecked = true, ImageSource icon = null, bool isNoCustomizition = false, ImageSource greyicon = null)
        {
            CategoryType = type;
            CategoryID = ID;
            SetValue(CategoryNameProperty, name);
            SetValue(CategroyDescriptionProperty, description);

            if (null != icon)
            {
                this.SetValue(IconProperty, icon);
            }
            // With no grey icon given, one is derived from the colour icon's file name; this only
            // works when the icon is a BitmapImage.
            if (null != greyicon)
            {
                this.SetValue(GreyIconProperty, greyicon);
            }
            else
            {
                SetDisabledIcon(icon as BitmapImage);
            }

            // A category marked as needing no customization always starts disabled, whatever
            // isEnabled was passed.
            if (isNoCustomizition)
            {
                //can not enable this category when load if it is no need to handle.
                isEnabled = false;
            }

            IsNoCustomization = isNoCustomizition;


            // Enabled and checked are set last so the isNoCustomizition override above is the
            // value that gets stored.
            SetValue(IsEnabledProperty, isEnabled);
            SetValue(IsCheckedProperty, isChecked);
        }

        public CategoryType CategoryType { get; set; }

        public string CategoryID { get; set; }

        /// <summary>
        /// Creates a new instance of the CategoryItem class.
        /// </summary>
        /// <returns>A newly created instance.</returns>
        protected override Freezable CreateInstanceCore()
        {
            // Freezable cloning creates the copy through this call, so the parameterless defaults
            // apply before values are copied over.
            return new CategoryItem();
        }

        /// <summary>
        /// Gets or sets the category name.
        /// This is a dependency property.
        /// This must be a static readonly field of type DependencyProperty,
        /// and named by the name of the property plus the word "Property".
        /// All this can be done by typing 'propdp<Tab><Tab>.'
        /// </summary>
        public static readonly System.Windows.DependencyProperty CategoryNameProperty = 
       DependencyProperty.Register(
            "CategoryName", // Name of the property being registered.
            typeof(string), // The type of the property being registered.
            typeof(CategoryItem), // The type of the object which owns the property.
            new FrameworkPropertyMetadata
            (
                "CUIX", // Default value
                FrameworkPropertyMetadataOptions.None// Options for the metadata.
            )
        );

        /// <summary>
        /// The field is spelled CategroyDescriptionProperty but registers "CategoryDescription",
        /// which is the name bindings must use.
        /// </summary>
        public static readonly System.Windows.DependencyProperty CategroyDescriptionProperty =
            DependencyProperty.Register(
            "CategoryDescription", // Name of the property being registered.
            typeof(string), // The type of the property being registered.
            typeof(CategoryItem), // The type of the object which owns the property.
            new FrameworkPropertyMetadata
            (
                "CUIX" ,// Default value
                FrameworkPropertyMetadataOptions.AffectsRender// Options for the metadata.
            )
        );


        static ImageSourceConverter imageConerter = new ImageSourceConverter();
        public static readonly System.Windows.DependencyProperty IconProperty =
           DependencyProperty.Register(
            "Icon", // Name of the property being registered.
            typeof(ImageSource), // The type of the property being registered.
            typeof(CategoryItem), // The type of the object which owns the property.
            new FrameworkPropertyMetadata
            (
                null,// Default value
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault// Options for the metadata.
            )
        );

        public static readonly System.Windows.DependencyProperty GreyIconProperty =
       DependencyProperty.Register(
            "GreyIcon", // Name of the property being registered.
            typeof(ImageSource), // The type of the property being registered.
            typeof(CategoryItem), // The type of the object which owns the property.
            new FrameworkPropertyMetadata
            (
                null,// Default value
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault// Options for the metadata.
            )
        );


        /// <summary>
        /// Typed bool? so a bound tri-state check box can store null; the boxed default true is
        /// accepted as a bool?.
        /// </summary>
        public static readonly System.Windows.DependencyProperty IsCheckedProperty =
            DependencyProperty.Register(
            "IsChecked", // Name of the property being registered.
            typeof(bool?), // The type of the property being registered.
            typeof(CategoryItem), // The type of the object which owns the property.
            new FrameworkPropertyMetadata
            (
                true,// Default value
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault// Options for the metadata.
            )
        );

        /// <summary>
        /// IsEnabled is bool? too, so callers must compare with == true rather than cast to bool.
        /// </summary>
        public static readonly System.Windows.DependencyProperty IsEnabledProperty =
            DependencyProperty.Register(
            "IsEnabled", // Name of the property being registered.
            typeof(bool?), // The type of the property being registered.
            typeof(CategoryItem), // The type of the object which owns the property.
            new FrameworkPropertyMetadata
            (
                true,// Default value
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault// Options for the metadata.
            )
        );

        /// <summary>
        /// Gets or sets the is enabled property.
        /// </summary>
        public bool? IsEnabled
        {
            get { return (bool?)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }

        /// <summary>
        /// Gets or sets the is checked property.
        /// </summary>
        public bool? IsChecked
        {
            get { return (bool?)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }


        /// <summary>
        /// Builds the grey icon URI by appending " disable" to the text before the first dot, e.g.
        /// "Images/Bom.png" becomes "Images/Bom disable.png".
        /// </summary>
        internal void SetDisabledIcon(BitmapImage icon)
        {
            if (null != icon)
            {
                // Splitting on every dot means a dot earlier in the path (such as "./img/a.png")
                // puts the suffix into the first segment, not the file name.
                string[] arr = icon.UriSource.ToString().Split(new[] { '.' });
                arr[0] = arr[0] + " disable";

               var uriStr =  String.Join(".", arr);

                BitmapImage bmi = new BitmapImage();
                bmi.BeginInit();
                // The result is loaded as a relative URI, so the source icon's URI must be
                // relative-compatible and the " disable" file must exist beside it.
                bmi.UriSource = new Uri(uriStr, UriKind.Relative);
                bmi.EndInit();
                this.SetValue(GreyIconProperty, bmi);
                return;
            }

        }

        public bool IsNoCustomization
        {
            get;
            set;
        }
    }
}
