using System.Windows;

namespace MigrationCore
{
    /// <summary>
    /// Root object of the data model: every migratable release plus the one currently selected.
    /// </summary>
    internal class MigrationDataCollection : Freezable
    {
        public MigrationDataCollection()
        {
            // The list starts empty rather than null, so callers can add releases right away.
            MigrationDataList = new FreezableCollection<MigrationData>();
        }
        public FreezableCollection<MigrationData> MigrationDataList
        {
            get { return GetValue(MigrationDataListProperty) as FreezableCollection<MigrationData>; }
            set { SetValue(MigrationDataListProperty, value); }
        }

        public MigrationData CurruentMigrationData
        {
            get { return GetValue(CurruentMigrationDataProperty) as MigrationData; }
            set { SetValue(CurruentMigrationDataProperty, value); }
        }

        /// <summary>
        /// Returns itself so XAML can bind to "Data" on the same object.
        /// </summary>
        public MigrationDataCollection Data
        {
            get { return this; }
        }

        /// <summary>
        /// Gets or sets the MigrationData.
        /// This is a dependency property.
        /// This must be a static readonly field of type DependencyProperty,
        /// and named by the name of the property plus the word "Property".
        /// All this can be done by typing 'propdp<Tab><Tab>.'
        /// </summary>
        public static readonly System.Windows.DependencyProperty MigrationDataListProperty = DependencyProperty.Register(
            "MigrationDataList", // Name of the property being registered.
            typeof(FreezableCollection<MigrationData>), // The type of the property being registered.
            typeof(MigrationDataCollection), // The type of the object which owns the property.
            new FrameworkPropertyMetadata
            (
                null,// Default value
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault// Options for the metadata.
            )
        );


        public static readonly System.Windows.DependencyProperty CurruentMigrationDataProperty = DependencyProperty.Register(
    "CurruentMigrationData", // Name of the property being registered.
    typeof(MigrationData), // The type of the property being registered.
    typeof(MigrationDataCollection), // The type of the object which owns the property.
    new FrameworkPropertyMetadata
    (
        null,// Default value
        FrameworkPropertyMetadataOptions.BindsTwoWayByDefault// Options for the metadata.
    )
);


        /// <summary>
        /// Creates a new instance of the MigrationDataCollection class.
        /// </summary>
        /// <returns>A newly created instance.</returns>
        protected override Freezable CreateInstanceCore()
        {
            return new MigrationDataCollection();
        }
    }
}
