namespace Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions
{
    /// <summary>
    /// Wrapper Interface for Revit Parameter Definition Object
    /// </summary>
    public interface IParameterProxy
    {
        /// <summary>
        /// The definition this parameter value belongs to. Its id is expected to be the one GetId
        /// returns.
        /// </summary>
        IInternalDefinitionProxy Definition { get; }

        /// <summary>
        /// Get the id from internal definition object
        /// </summary>
        long GetId();

        /// <summary>
        /// Whether has value
        /// </summary>
        bool HasValue();

        /// <summary>
        /// Whether this parameter value is visible, as opposed to its definition's visibility.
        /// </summary>
        bool IsVisible();

        /// <summary>
        /// Whether it is BuiltInParameter
        /// </summary>
        bool IsBuiltInParameter();

        /// <summary>
        /// Whether it is Readonly
        /// </summary>
        bool IsReadOnly();

        /// <summary>
        /// Whether it is a none-type parameter
        /// </summary>
        bool IsNone();

        /// <summary>
        /// Whether it is an Integer Parameter
        /// </summary>
        bool IsInteger();

        /// <summary>
        /// Whether it is an Double Parameter
        /// </summary>
        bool IsDouble();

        /// <summary>
        /// Whether it is an String Parameter
        /// </summary>
        bool IsString();

        /// <summary>
        /// Whether it is an ElementId Parameter
        /// </summary>
        bool IsElementId();

        /// <summary>
        /// Get the AEC split formatting type string
        /// </summary>
        string GetTypeId();

        /// <summary>
        /// Specifies whether a parameter is built in or user-created.
        /// If user-created, then it will return if the parameter is Shared (Shared Parameter), Local or None (Project Parameter and Family Parameter).
        /// </summary>
        ParameterType GetParameterType();

        /// <summary>
        /// Check this before calling AsElementIdValue on an ElementId parameter.
        /// </summary>
        bool IsValidElementId();

        /// <summary>
        /// Meaningful only when IsInteger is true. The same applies to each As accessor and its
        /// matching Is check.
        /// </summary>
        int AsInteger();

        /// <summary>
        /// Value as the host stores it. The next accessor gives the same value converted to the
        /// storage unit named in its name.
        /// </summary>
        double AsDouble();

        /// <summary>
        /// Use this for exported numbers rather than AsDouble.
        /// </summary>
        double AsDoubleInForgeStorageUnit();

        /// <summary>
        /// Meaningful only when IsString is true.
        /// </summary>
        string AsString();

        /// <summary>
        /// For ElementId-Type ParameterProxy Only
        /// </summary>
        long AsElementIdValue();
    }

    /// <summary>
    /// Parameter Type Enum
    /// </summary>
    public enum ParameterType
    {
        /// <summary>
        /// Returned by GetParameterType. Local and Shared apply only to user-created parameters,
        /// and Unknown covers anything unclassified.
        /// </summary>
        BuiltIn,
        Local,
        Shared,
        Unknown
    }
}
