// Stand-in for the desktop framework's base library (runs where that framework is missing): DependencyProperty, a property's name, type and owner.
namespace System.Windows
{
    public sealed class DependencyProperty
    {
        private DependencyProperty(string name, Type propertyType, Type ownerType)
        {
            Name = name;
            PropertyType = propertyType;
            OwnerType = ownerType;
        }

        public string Name { get; }

        public Type PropertyType { get; }

        public Type OwnerType { get; }

        public object DefaultValue => PropertyType.IsValueType ? Activator.CreateInstance(PropertyType) : null;

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType) => new DependencyProperty(name, propertyType, ownerType);

        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type ownerType) => new DependencyProperty(name, propertyType, ownerType);
    }
}
