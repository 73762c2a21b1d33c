using System;
using System.Windows;

namespace MigrationCore
{
    /// <summary>
    /// One older release offered for migration, with its display name, version descriptor and the
    /// list of categories the user can pick.
    /// </summary>
    internal class MigrationData : Freezable
    {
        public MigrationData(string versionxx)
        {
            VersionName = versionxx;
            Categories = new FreezableCollection<CategoryItem>();
        }

        public Versions VersionItem
        {
            get { return GetValue(VersionProperty) as Versions; }
            set { SetValue(VersionProperty, value); }
        }

        public string VersionName
        {
            get { return GetValue(VersionNameProperty) as string; }
            set { SetValue(VersionNameProperty, value); }
        }

        public FreezableCollection<CategoryItem> Categories
        {
            get { return GetValue(CategoriesProperty) as FreezableCollection<CategoryItem>; }
            set { SetValue(CategoriesProperty, value); }
        }

        protected override Freezable CreateInstanceCore()
        {
            // Freezable cloning needs an instance; the empty name is overwritten by the copied
            // VersionName value.
            return new MigrationData(string.Empty);
        }

        /// <summary>
        /// Gets or sets the Version name.
        /// This is a dependency property.
        /// This must be a static readonly field of type DependencyProperty,
        /// and named by the name of the property plus the word "Property".
        /// All this can be done by typing 'propdp<Tab><Tab>.'
        /// </summary>
        public static readonly System.Windows.DependencyProperty VersionNameProperty = DependencyProperty.Register(
            "VersionName", // Name of the property being registered.
            typeof(string), // The type of the property being registered.
            typeof(MigrationData), // The type of the object which owns the property.
            new FrameworkPropertyMetadata
            (
                "Advance Steel 2023",// Default value
                FrameworkPropertyMetadataOptions.None// Options for the metadata.
            )
        );

        /// <summary>
        /// Gets or sets the Categories.
        /// This is a dependency property.
        /// This must be a static readonly field of type DependencyProperty,
        /// and named by the name of the property plus the word "Property".
        /// All this can be done by typing 'propdp<Tab><Tab>.'
        /// </summary>
        public static readonly System.Windows.DependencyProperty CategoriesProperty = DependencyProperty.Register(
    "Categories", // Name of the property being registered.
    typeof(FreezableCollection<CategoryItem>), // The type of the property being registered.
    typeof(MigrationData), // The type of the object which owns the property.
    new FrameworkPropertyMetadata
    (
        null,// Default value
        FrameworkPropertyMetadataOptions.BindsTwoWayByDefault// Options for the metadata.
    )
);




        public static readonly System.Windows.DependencyProperty VersionProperty = DependencyProperty.Register(
    "VersionItem", // Name of the property being registered.
    typeof(Versions), // The type of the property being registered.
    typeof(MigrationData), // The type of the object which owns the property.
    new FrameworkPropertyMetadata
    (
        null,// Default value
        FrameworkPropertyMetadataOptions.BindsTwoWayByDefault// Options for the metadata.
    )
);

        /// <summary>
        /// A category counts only when it is found, enabled and checked; a missing ID, a disabled
        /// item or a null check state all give false.
        /// </summary>
        public bool IsCategoryChecked(string categoryID)
        {
            foreach (var item in Categories)
            {
                // Only the first item with a matching ID is considered; later duplicates are never
                // examined.
                if (item.CategoryID.Equals(categoryID))
                {
                    if (item.IsEnabled == true)
                    {
                        if (item.IsChecked == true)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }else
                    {
                        return false;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the first item whose ID matches, or null when no category has that ID.
        /// </summary>
        public CategoryItem GetCategoryItem(string categoryID)
        {
            foreach (var item in Categories)
            {
                if (item.CategoryID.Equals(categoryID))
                {
                  return item;
                }
            }

            return null;
        }
    }
}
