/*
 * Declares the managed side of a set of COM interfaces named IPoint3d, IVector3d, IMatrix3d,
 * ICS3d, ILine3d, IPoint3dArray and IExtents, with no implementation of its own. Each interface is
 * imported: every member is marked InternalCall, so the runtime forwards each call to the
 * underlying COM object, and the GUID says which COM interface that object must expose. Objects
 * pass between the interfaces as COM interface pointers. For example, a point's Subtract hands
 * back a Vector3d, a line's Origin hands back a Point3d, and a coordinate system's axes are
 * Vector3d values that can be read and replaced. TypeIdentifier lets the runtime treat each
 * interface as equivalent to a same-GUID declaration in another assembly.
 */
namespace DSCGEOMCOMLib
{
    /// <summary>
    /// ComImport means instances only come from casting a COM object to this type. The cast runs
    /// QueryInterface for the GUID below and throws InvalidCastException if the object lacks that
    /// interface. With no InterfaceType attribute the interface is treated as dual, so early-bound
    /// calls use vtable slots in declaration order. Reordering, inserting or removing members here
    /// shifts the slot each call lands on.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("FC9BA9E5-DD40-45B1-8999-CACBF105396D")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    public interface IPoint3d
    {
        /// <summary>
        /// The getter and setter of x both carry DispId 1, the same number as the property.
        /// Late-bound callers tell them apart by the invoke flag, property get or property put, not
        /// by separate numbers.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        double x
        {
            [System.Runtime.InteropServices.DispIdAttribute(1)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The setter passes the double into the COM call by value and in one direction only;
            // nothing is copied back to the caller.
            [System.Runtime.InteropServices.DispIdAttribute(1)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }

        /// <summary>
        /// y follows the same get/put pairing as x, under DispId 2.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        double y
        {
            [System.Runtime.InteropServices.DispIdAttribute(2)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(2)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }

        /// <summary>
        /// z completes the coordinate triple under DispId 3. The properties use 1 to 3 and the
        /// methods start at 101, so property and method numbers never collide inside this
        /// interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        double z
        {
            [System.Runtime.InteropServices.DispIdAttribute(3)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(3)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }

        /// <summary>
        /// The argument crosses as a COM interface pointer rather than a VARIANT, and the double
        /// result comes straight back as the return value.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(101)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        double DistanceTo([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] Point3d target);

        /// <summary>
        /// The result comes back as a fresh interface pointer, which the runtime wraps in a runtime
        /// callable wrapper typed Vector3d. The receiver and the argument are both points, yet the
        /// result is a different interface type.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(102)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        Vector3d Subtract([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] Point3d Subtracter);

        /// <summary>
        /// Create takes three doubles and returns nothing. Any effect is only visible afterwards
        /// through this same object, for example by reading x, y and z.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(103)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Create([System.Runtime.InteropServices.InAttribute()] double dfX, [System.Runtime.InteropServices.InAttribute()] double dfY, [System.Runtime.InteropServices.InAttribute()] double dfZ);

        /// <summary>
        /// Add returns nothing, so whatever it changes is only observable through this point or the
        /// vector passed in.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(104)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Add([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] Vector3d VectorToAdd);

        /// <summary>
        /// TransformBy takes the matrix as an interface pointer and returns nothing; the outcome
        /// can only be read back from this point.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(105)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void TransformBy([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] Matrix3d TransformMatrix);

        /// <summary>
        /// Project takes two interface arguments in a fixed order, plane first and direction
        /// second. Swapping them does not compile, because the parameter types differ.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(106)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Project([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] plane targetPlane, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] Vector3d projDir);

        /// <summary>
        /// orthoProject takes only the plane, unlike Project, and also returns nothing.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(107)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void orthoProject([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] plane targetPlane);

        /// <summary>
        /// setFrom uses DispId 109 after Project's 106 and orthoProject's 107. Late binding
        /// resolves a name to its DispId, so IDispatch callers depend on the number, not on its
        /// neighbours.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(109)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void setFrom([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] Point3d targetPnt);
    }

    /// <summary>
    /// IVector3d declares x, y and z with the same DispIds 1 to 3 as IPoint3d. A late-bound call
    /// with DispId 1 therefore reads x on either kind of object, while early-bound calls use each
    /// interface's own vtable.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("0F8FE032-A5B4-49D0-A762-97F2F7858F99")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    public interface IVector3d
    {
        /// <summary>
        /// x on a vector pairs its getter and setter under DispId 1, just as on a point.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        double x
        {
            [System.Runtime.InteropServices.DispIdAttribute(1)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }

        /// <summary>
        /// y uses DispId 2 for both accessors.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        double y
        {
            [System.Runtime.InteropServices.DispIdAttribute(2)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(2)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }

        /// <summary>
        /// z uses DispId 3 for both accessors.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        double z
        {
            [System.Runtime.InteropServices.DispIdAttribute(3)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(3)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }

        /// <summary>
        /// Length declares only a getter, so assigning to it from managed code does not compile.
        /// Each read goes to the COM object rather than to a cached value.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        double Length
        {
            [System.Runtime.InteropServices.DispIdAttribute(4)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }

        /// <summary>
        /// The bool result is marshaled with the default COM interop mapping for bool,
        /// VARIANT_BOOL. Any nonzero value the COM side returns arrives as true.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(104)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool IsParallelWith([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] Vector3d inVect);

        /// <summary>
        /// IsCodirectionalWith has the same signature shape as IsParallelWith but its own DispId,
        /// 105, so the two are never confused by late-bound callers.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(105)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool IsCodirectionalWith([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] Vector3d inVect);

        /// <summary>
        /// Create here carries DispId 108, while IPoint3d's Create carries 103. DispIds belong to
        /// each interface, so members with the same name need not share numbers.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(108)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Create([System.Runtime.InteropServices.InAttribute()] double dfX, [System.Runtime.InteropServices.InAttribute()] double dfY, [System.Runtime.InteropServices.InAttribute()] double dfZ);

        /// <summary>
        /// TransformBy returns nothing, so the transformed values are read back through this
        /// vector's x, y and z.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(109)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void TransformBy([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] Matrix3d TransformationMatrix);

        /// <summary>
        /// CrossProduct returns a new interface pointer wrapped as Vector3d, with this vector as
        /// the receiver and pV as the argument.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(110)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        Vector3d CrossProduct([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] Vector3d pV);

        /// <summary>
        /// Multiply takes one double by value and returns nothing; its effect is visible only on
        /// this vector.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(111)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Multiply([System.Runtime.InteropServices.InAttribute()] double dfValue);

        /// <summary>
        /// Normalize takes no arguments and returns nothing; anything it does shows up only through
        /// this object's own properties.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(112)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Normalize();

        /// <summary>
        /// Unlike IPoint3d.Project, this Project takes only a plane and no direction vector.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(113)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Project([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] plane projPlane);

        /// <summary>
        /// setFrom takes another Vector3d, while setFromPoint below takes a Point3d, so the two
        /// types can be used together.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(118)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void setFrom([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] Vector3d targetVect);
        
        /// <summary>
        /// setFromPoint is the one IVector3d member that accepts a point, and it crosses as an
        /// interface pointer.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(119)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void setFromPoint([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] Point3d targetPnt);

        /// <summary>
        /// Two vector arguments travel alongside the receiver, the second named referenceVect, and
        /// a double comes back. Argument order matters because both parameters have the same type,
        /// so swapping them still compiles.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(121)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        double GetAngleWithReference([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] Vector3d inVect, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] Vector3d referenceVect);
    
    }

    /// <summary>
    /// IMatrix3d exposes a single read-only member through this declaration.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("29C4585A-49DF-4041-AB83-26D3399604D5")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    public interface IMatrix3d
    {
        /// <summary>
        /// Inverse has only a getter. Each read asks the COM object again and wraps the returned
        /// pointer as Matrix3d.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        Matrix3d Inverse
        {
            [System.Runtime.InteropServices.DispIdAttribute(1)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }

    }

    /// <summary>
    /// ICS3d carries an origin, three axes and a matrix as read-write interface-typed properties,
    /// plus methods that change the coordinate system in place.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("71E3D9ED-E905-4579-B276-4D87F0CB7783")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    public interface ICS3d
    {
        /// <summary>
        /// The Origin getter returns a wrapped interface pointer. The setter sends one in as an
        /// interface pointer, in one direction only.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        Point3d Origin
        {
            [System.Runtime.InteropServices.DispIdAttribute(1)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            set;
        }

        /// <summary>
        /// XAxis pairs its getter and setter under DispId 2, the same pattern as Origin.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        Vector3d XAxis
        {
            [System.Runtime.InteropServices.DispIdAttribute(2)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(2)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            set;
        }

        /// <summary>
        /// YAxis uses DispId 3 for both accessors.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        Vector3d YAxis
        {
            [System.Runtime.InteropServices.DispIdAttribute(3)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(3)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            set;
        }

        /// <summary>
        /// ZAxis uses DispId 4 for both accessors.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        Vector3d ZAxis
        {
            [System.Runtime.InteropServices.DispIdAttribute(4)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(4)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            set;
        }

        /// <summary>
        /// The property shares its name, Matrix3d, with its type. C# allows this, and both the
        /// getter and the setter use DispId 5.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        Matrix3d Matrix3d
        {
            [System.Runtime.InteropServices.DispIdAttribute(5)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(5)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            set;
        }

        /// <summary>
        /// The angle is passed as a plain double. Its unit is not stated by this declaration.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(103)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RotateCSAroundX([System.Runtime.InteropServices.InAttribute()] double AngleVal);

        /// <summary>
        /// RotateCSAroundY has the same signature as the X version, under DispId 104.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(104)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RotateCSAroundY([System.Runtime.InteropServices.InAttribute()] double AngleVal);

        /// <summary>
        /// RotateCSAroundZ has the same signature as the X version, under DispId 105.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(105)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RotateCSAroundZ([System.Runtime.InteropServices.InAttribute()] double AngleVal);

        /// <summary>
        /// TranslateCS takes the translation as a vector interface pointer and returns nothing.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(106)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void TranslateCS([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] Vector3d TranslationVect);

        /// <summary>
        /// ChangeCS2XY takes no arguments and returns nothing, so its effect shows only through
        /// this object's properties.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(107)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ChangeCS2XY();

        /// <summary>
        /// setFrom takes another CS3d as an interface pointer.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(110)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void setFrom([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] CS3d targetCS);
    }

    /// <summary>
    /// ILine3d derives from ICurve3d. Its own properties use DispIds 201 and 202 and its methods
    /// 301 and 302, separate from the lower numbers of the other interfaces here.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("96A34DC0-DA87-4638-BE1B-86DB40C772ED")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    public interface ILine3d : ICurve3d
    {
        /// <summary>
        /// Origin has only a getter here, unlike ICS3d.Origin, so a line's origin cannot be
        /// assigned through this interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(201)]
        Point3d Origin
        {
            [System.Runtime.InteropServices.DispIdAttribute(201)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Direction is likewise read-only and returned as a wrapped Vector3d.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(202)]
        Vector3d Direction
        {
            [System.Runtime.InteropServices.DispIdAttribute(202)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// The point comes first and the vector second, the reverse of the order in the method
        /// name. Both are interface pointers, so swapping them does not compile.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(301)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CreateFromVectorAndPoint([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] Point3d inPoint, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] Vector3d inVect);

        /// <summary>
        /// CreateFromPoints takes two points of the same type, so the compiler cannot catch swapped
        /// arguments; their order is decided by the COM side.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(302)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CreateFromPoints([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] Point3d firstPt, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] Point3d secondPt);
    }

    /// <summary>
    /// IPoint3dArray derives from IEnumerable, so it can be used in foreach through the
    /// GetEnumerator declared below.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("3084948A-846E-45B5-B3C1-D7EA848811BE")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    public interface IPoint3dArray : System.Collections.IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard DISPID_NEWENUM. The custom marshaler wraps the COM
        /// IEnumVARIANT as a managed IEnumerator. The new modifier hides IEnumerable.GetEnumerator
        /// so calls on this type use this declaration. Items come back as object and must be cast
        /// by the caller.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new System.Collections.IEnumerator GetEnumerator();

        /// <summary>
        /// DispId 0 marks the indexer as the default member. Index is sent as a VARIANT, so arr[0]
        /// boxes the int into a VARIANT; which index types are accepted is decided by the COM
        /// object.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0)]
        Point3d this[[System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Index]
        {
            // Only a getter exists, so elements cannot be replaced through the indexer; Add below
            // is the only way this interface puts points in.
            [System.Runtime.InteropServices.DispIdAttribute(0)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Add takes one point as an interface pointer and returns nothing.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Add([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] Point3d pVal);
    }

    /// <summary>
    /// IExtents exposes two read-only corner points.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("10A806CF-B016-4864-AF8B-DCFF0538D893")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    public interface IExtents
    {
        /// <summary>
        /// MinPoint has only a getter and returns a wrapped Point3d on each read.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        Point3d MinPoint
        {
            [System.Runtime.InteropServices.DispIdAttribute(1)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// MaxPoint mirrors MinPoint under DispId 2.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        Point3d MaxPoint
        {
            [System.Runtime.InteropServices.DispIdAttribute(2)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
    }
}
