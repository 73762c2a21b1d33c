/*
 * Declares a managed proxy for a COM document engine whose methods open a target file, set
 * character, paragraph, section and page formatting, write text, tables, shapes, headers and
 * tables of contents, and close the document again. Every member is an extern stub that the
 * runtime forwards to the COM object, so the class keeps no managed fields and all document state
 * lives in the engine behind the runtime-callable wrapper. Arguments cross the boundary as BSTRs,
 * typed SAFEARRAYs, or structs copied in and back out, and optional parameters carry their
 * defaults in metadata. The class also exposes one event, RTFEngineError, which arrives through
 * the COM source interface named in its attributes.
 */
namespace RTFENGINECOMLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComImport makes this type a managed view of an existing COM class whose CLSID is the Guid,
    /// so `new AdvRtfDocumentEngineClass()` asks COM to create that class and throws a COMException
    /// if the server is not registered. ClassInterfaceType.None generates no class interface, so
    /// COM clients reach the object only through the interfaces listed on the declaration. The
    /// ComSourceInterfaces string names the event interface; the attribute's format separates names
    /// with a null character and ends the list with two.
    /// </summary>
    [Guid("5BB77CEE-9307-4BAF-B3B4-5B1479580CF2")]
    [ComSourceInterfaces("RTFENGINECOMLib.IAdvRtfDocumentEngineEvent\0\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    public class AdvRtfDocumentEngineClass : IAdvRtfDocumentEngine, AdvRtfDocumentEngine, IAdvRtfDocumentEngineEvent_Event
    {
        /// <summary>
        /// Each member below has the same form: InternalCall with MethodCodeType.Runtime means
        /// there is no managed body and the runtime dispatches the call to the COM object, while
        /// DispId fixes the number that late-bound IDispatch callers use, so changing it breaks
        /// them. A failing HRESULT comes back as a managed exception. After PathFile, OpenDocument
        /// takes a mode, three language values, a header flag, and four count-and-array pairs for
        /// fonts, colors, styles and lists. An omitted count sends 0 and an omitted array sends
        /// null.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        public virtual extern object OpenDocument([In, MarshalAs(UnmanagedType.BStr)] string PathFile, [In, Optional, DefaultParameterValue(AdvRtfEngineAccessModeConstants.AccessMode_Overwrite)] AdvRtfEngineAccessModeConstants Mode, [In, Optional, DefaultParameterValue((ushort) 0x409)] ushort Language, [In, Optional, DefaultParameterValue((ushort) 0x804)] ushort LanguageEA, [In, Optional, DefaultParameterValue((ushort) 0x439)] ushort LanguageSAME, [In, Optional, DefaultParameterValue(AdvRtfEngineLanguageIDTypeConstants.LanguageIDType_Plain)] AdvRtfEngineLanguageIDTypeConstants LanguageIDType, [In, Optional, DefaultParameterValue(true)] bool CreateDefaultRTFHeader, [In, Optional, DefaultParameterValue((short) 0)] short AdditionalFontCount, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_RECORD)] AdvRTFEngineLogFont[] LogFont, [In, Optional, DefaultParameterValue((short) 0)] short AdditionalColorCount, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UI4)] uint[] Color, [In, Optional, DefaultParameterValue((short) 0)] short AdditionalStylesCount, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_RECORD)] AdvRTFEngineStyleSheet[] Style, [In, Optional, DefaultParameterValue((short) 0)] short AdditionalListsCount, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_RECORD)] AdvRTFEngineListProperties[] Lists);
        /// <summary>
        /// Takes the same leading arguments as OpenDocument but ends after the font and color
        /// pairs, so styles and lists cannot be passed here. Its DispId of 99 is not next to
        /// OpenDocument's 1, because dispatch numbers in this class do not follow declaration
        /// order.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(99)]
        public virtual extern object OpenDocumentA([In, MarshalAs(UnmanagedType.BStr)] string PathFile, [In, Optional, DefaultParameterValue(AdvRtfEngineAccessModeConstants.AccessMode_Overwrite)] AdvRtfEngineAccessModeConstants Mode, [In, Optional, DefaultParameterValue((ushort) 0x409)] ushort Language, [In, Optional, DefaultParameterValue((ushort) 0x804)] ushort LanguageEA, [In, Optional, DefaultParameterValue((ushort) 0x439)] ushort LanguageSAME, [In, Optional, DefaultParameterValue(AdvRtfEngineLanguageIDTypeConstants.LanguageIDType_Plain)] AdvRtfEngineLanguageIDTypeConstants LanguageIDType, [In, Optional, DefaultParameterValue(true)] bool CreateDefaultRTFHeader, [In, Optional, DefaultParameterValue((short) 0)] short AdditionalFontCount, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_RECORD)] AdvRTFEngineLogFont[] LogFont, [In, Optional, DefaultParameterValue((short) 0)] short AdditionalColorCount, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UI4)] uint[] Color);
        /// <summary>
        /// Drops the font pair as well: AdditionalColorCount comes straight after
        /// CreateDefaultRTFHeader. A positional argument list copied from OpenDocument would
        /// therefore put a font count into the color-count slot. For example, in
        /// OpenDocumentB(path, mode, a, b, c, type, true, 2, colors) the 2 is the number of colors.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(100)]
        public virtual extern object OpenDocumentB([In, MarshalAs(UnmanagedType.BStr)] string PathFile, [In, Optional, DefaultParameterValue(AdvRtfEngineAccessModeConstants.AccessMode_Overwrite)] AdvRtfEngineAccessModeConstants Mode, [In, Optional, DefaultParameterValue((ushort) 0x409)] ushort Language, [In, Optional, DefaultParameterValue((ushort) 0x804)] ushort LanguageEA, [In, Optional, DefaultParameterValue((ushort) 0x439)] ushort LanguageSAME, [In, Optional, DefaultParameterValue(AdvRtfEngineLanguageIDTypeConstants.LanguageIDType_Plain)] AdvRtfEngineLanguageIDTypeConstants LanguageIDType, [In, Optional, DefaultParameterValue(true)] bool CreateDefaultRTFHeader, [In, Optional, DefaultParameterValue((short) 0)] short AdditionalColorCount, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UI4)] uint[] Color);
        /// <summary>
        /// The C# `= false` form compiles to the same Optional and DefaultParameterValue metadata
        /// as the attribute form used on OpenDocument, so callers may leave the argument out in
        /// either case.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        public virtual extern object CloseDocument([In] bool UpdateFields = false);
        /// <summary>
        /// Takes no arguments. Any nesting it closes is tracked only inside the COM object, because
        /// the wrapper keeps no state that could check whether a matching start call came first.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        public virtual extern object EndDestination();
        /// <summary>
        /// The bool parameter has the same name as the EndDestination method. In a call such as
        /// StartDestination(EndDestination: true), the named argument binds to this parameter and
        /// does not call the method. Text defaults to an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        public virtual extern object StartDestination([In, MarshalAs(UnmanagedType.BStr)] string Text = "", [In] bool EndDestination = false);
        /// <summary>
        /// FontName is marshalled as a BSTR. The managed string is copied into a native BSTR for
        /// the length of the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        public virtual extern object SetFont([In, MarshalAs(UnmanagedType.BStr)] string FontName);
        /// <summary>
        /// Returns a 16-bit index. Code that stores it in a wider integer should not assume the
        /// value is never negative.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(6)]
        public virtual extern short GetFontIndex();
        /// <summary>
        /// The BSTR that comes back is converted to a managed string, and the interop layer frees
        /// the native copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(7)]
        public virtual extern string GetFont();
        /// <summary>
        /// FontSize is a short, so an int argument needs an explicit cast. In an unchecked context
        /// (short)40000 wraps to -25536 before the engine sees it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(8)]
        public virtual extern object SetFontSize([In] short FontSize);
        /// <summary>
        /// Returns the size as a short, the same type SetFontSize accepts, so a value read here can
        /// be passed back without conversion.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(9)]
        public virtual extern short GetFontSize();
        /// <summary>
        /// Color is a 32-bit unsigned value, the same element type as the VT_UI4 color arrays in
        /// OpenDocument and CreateDefaultRTFHeader. A negative int literal needs an unchecked cast
        /// to reach it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(10)]
        public virtual extern object SetFontColor([In] uint Color);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(11)]
        public virtual extern uint GetFontColor();
        /// <summary>
        /// The attribute-setting methods from here through ResetFontProperty all take the
        /// AdvRtfEngineFontAttributesConstants enum. Across COM it is passed as a 32-bit integer,
        /// like the VT_I4 enum arrays used by the table methods.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(12)]
        public virtual extern object SetFontProperties([In] AdvRtfEngineFontAttributesConstants FontAttributes);
        /// <summary>
        /// Pairs one attribute with an explicit bool, unlike the toggle and reset forms, which take
        /// only the attribute.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(13)]
        public virtual extern object SetFontProperty([In] AdvRtfEngineFontAttributesConstants FontAttribute, [In] bool Value);
        /// <summary>
        /// Takes only the attribute and no bool, so the value that results depends on the state
        /// held by the engine.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(14)]
        public virtual extern object ToggleFontProperties([In] AdvRtfEngineFontAttributesConstants FontAttribute);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(15)]
        public virtual extern object ToggleFontProperty([In] AdvRtfEngineFontAttributesConstants FontAttribute);
        /// <summary>
        /// Has the same signature shape as SetFontProperties, but its DispId is 16, written in hex.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10)]
        public virtual extern object ResetFontProperties([In] AdvRtfEngineFontAttributesConstants FontAttributes);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x11)]
        public virtual extern object ResetFontProperty([In] AdvRtfEngineFontAttributesConstants FontAttribute);
        /// <summary>
        /// Returns a plain int rather than the enum. Callers cast it to
        /// AdvRtfEngineFontAttributesConstants before comparing it with the enum's members.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x12)]
        public virtual extern int GetFontProperties();
        /// <summary>
        /// Reads back one attribute as a bool. For COM interop method parameters and returns, bool
        /// is marshalled as a VARIANT_BOOL by default.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x13)]
        public virtual extern bool GetFontProperty([In] AdvRtfEngineFontAttributesConstants FontAttribute);
        /// <summary>
        /// DispId 20 is written in decimal, between 0x13 (19) and 0x15 (21). The mix of decimal and
        /// hex notation does not change the numbering.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(20)]
        public virtual extern object SetBold([In] bool Bold);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x15)]
        public virtual extern object SetUnderline([In] bool Underline);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x16)]
        public virtual extern object SetItalic([In] bool Italic);
        /// <summary>
        /// GetBold, GetUnderline and GetItalic return bool directly rather than a VARIANT wrapped
        /// as object, so no cast is needed.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x17)]
        public virtual extern bool GetBold();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x18)]
        public virtual extern bool GetUnderline();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x19)]
        public virtual extern bool GetItalic();
        /// <summary>
        /// Takes no arguments. Any defaults it restores are defined inside the engine, not in this
        /// wrapper.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x1a)]
        public virtual extern object ResetAllFontPropertiesToDefault();
        /// <summary>
        /// Callers can omit any argument. Leaving out FontName sends "", leaving out FontAttributes
        /// sends -1 as an int rather than an enum value, leaving out FontSize sends -1, and leaving
        /// out Color sends 0 because an Optional value type with no DefaultParameterValue defaults
        /// to zero. For example, SetFontFormatD(FontSize: 12) sends ("", -1, 12, 0).
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x1b)]
        public virtual extern object SetFontFormatD([In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string FontName, [In, Optional, DefaultParameterValue(-1)] int FontAttributes, [In, Optional, DefaultParameterValue((short) -1)] short FontSize, [In, Optional] uint Color);
        /// <summary>
        /// The struct is passed by reference as [In, Out], so after the call the interop layer
        /// copies back whatever the engine wrote into it, even though this is a setter.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x1c)]
        public virtual extern object SetFontFormatS([In, Out] ref AdvRTFEngineCharacterProperties CharacterProperties);
        /// <summary>
        /// Fills the caller's struct. Any field the engine leaves untouched keeps the value it had
        /// before the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x1d)]
        public virtual extern object GetFontFormat([In, Out] ref AdvRTFEngineCharacterProperties CharacterProperties);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(30)]
        public virtual extern object SetParagraphAlignment([In] AdvRtfEngineAlignTypeConstants Justify);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x1f)]
        public virtual extern AdvRtfEngineAlignTypeConstants GetParagraphAlignment();
        /// <summary>
        /// Each omitted indent reaches the engine as -1.0, while passing 0.0 sends 0.0, so leaving
        /// an argument out is not the same as setting it to zero. The units are not shown here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x20)]
        public virtual extern object SetParagraphIndentation([In] double LeftIndent = -1, [In] double RightIndent = -1, [In] double FirstLineIndent = -1);
        /// <summary>
        /// All three results come back through ref doubles marked Optional. In C#, omitting a ref
        /// argument on a COM call makes the compiler pass a temporary, so that result is thrown
        /// away.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x21)]
        public virtual extern object GetParagraphIndentation([In, Out, Optional, DefaultParameterValue(0.0)] ref double LeftIndent, [In, Out, Optional, DefaultParameterValue(0.0)] ref double RightIndent, [In, Out, Optional, DefaultParameterValue(0.0)] ref double FirstLineIndent);
        /// <summary>
        /// If Back or Front is omitted, that color is sent as 0, and ShadingPercent defaults to 0.
        /// Texture defaults to TextureType_None.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x22)]
        public virtual extern object SetParagraphShadingD([In, Optional, DefaultParameterValue(AdvRtfEngineTextureTypeConstants.TextureType_None)] AdvRtfEngineTextureTypeConstants Texture, [In, Optional] uint Back, [In, Optional] uint Front, [In] short ShadingPercent = 0);
        /// <summary>
        /// This is the struct form of SetParagraphShadingD: one tagAdvRTFEngineTextureInfo by
        /// reference instead of four separate values. It is copied in and back out.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x23)]
        public virtual extern object SetParagraphShadingS([In, Out] ref tagAdvRTFEngineTextureInfo TextureInfo);
        /// <summary>
        /// Returns only the texture enum. GetParagraphShading returns the full texture structure.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x24)]
        public virtual extern AdvRtfEngineTextureTypeConstants GetParagraphTexture();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x25)]
        public virtual extern object GetParagraphShading([In, Out] ref tagAdvRTFEngineTextureInfo TextureInfo);
        /// <summary>
        /// Spacing values are shorts, and each omitted one is sent as -1. Values above 32767 need a
        /// wider type that this signature does not offer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x26)]
        public virtual extern object SetParagraphSpacing([In] short SpacesBefore = -1, [In] short SpacesAfter = -1, [In] short SpacesBetweenLines = -1);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x27)]
        public virtual extern object GetParagraphSpacing([In, Out, Optional, DefaultParameterValue((short) 0)] ref short SpacesBefore, [In, Out, Optional, DefaultParameterValue((short) 0)] ref short SpacesAfter, [In, Out, Optional, DefaultParameterValue((short) 0)] ref short SpacesBetweenLines);
        /// <summary>
        /// The count and three arrays are sent as separate SAFEARRAYs of VT_R8 and VT_I4. Managed
        /// code does not compare the count with the array lengths, so callers keep them in step.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(40)]
        public virtual extern object SetParagraphTabs([In] short TabCount, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_R8)] double[] TabPos, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] AdvRtfEngineTabTypeConstants[] TabType, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] AdvRtfEngineTabLeaderConstants[] TabLeader);
        /// <summary>
        /// Sets one tab from a struct passed by reference and copied in and back out.
        /// SetParagraphTabD takes the same three values as separate arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x29)]
        public virtual extern object SetParagraphTabStruct([In, Out] ref AdvRTFEngineTabInfo TabInfo);
        /// <summary>
        /// With every argument omitted, this sends position 0.0, TabType_Left and TabLeader_None.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x2a)]
        public virtual extern object SetParagraphTabD([In] double TabPos = 0.0, [In] AdvRtfEngineTabTypeConstants TabType = AdvRtfEngineTabTypeConstants.TabType_Left, [In] AdvRtfEngineTabLeaderConstants TabLeader = AdvRtfEngineTabLeaderConstants.TabLeader_None);
        /// <summary>
        /// Reads one tab by a short index into the caller's struct. The index base is set by the
        /// engine and is not shown here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x2b)]
        public virtual extern object GetParagraphTab([In] short Index, [In, Out] ref AdvRTFEngineTabInfo TabInfo);
        /// <summary>
        /// DispId 0x1af is 431, far from its neighbours, so the dispatch number cannot be worked
        /// out from where the method is declared.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x1af)]
        public virtual extern short GetParagraphTabsCount();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x2c)]
        public virtual extern object ResetParagraphTabs();
        /// <summary>
        /// Every argument is optional. Type defaults to BorderType_All, Style to BorderStyle_Single
        /// and Width to BorderWidth_050PT, and an omitted Color is sent as 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x2d)]
        public virtual extern object SetParagraphBordersD([In, Optional, DefaultParameterValue(AdvRtfEngineBorderTypeConstants.BorderType_All)] AdvRtfEngineBorderTypeConstants Type, [In, Optional, DefaultParameterValue(AdvRtfEngineBorderStyleConstants.BorderStyle_Single)] AdvRtfEngineBorderStyleConstants Style, [In, Optional, DefaultParameterValue(AdvRtfEngineBorderWidthConstants.BorderWidth_050PT)] AdvRtfEngineBorderWidthConstants Width, [In, Optional] uint Color);
        /// <summary>
        /// This is the struct form of the paragraph border setter; the border description travels
        /// as one AdvRTFEngineBorderInfo copied in and out.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x2e)]
        public virtual extern object SetParagraphBordersS([In, Out] ref AdvRTFEngineBorderInfo BorderInfo);
        /// <summary>
        /// Unlike SetParagraphBordersD, BorderType is required here. Only style, width and color
        /// have defaults.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x2f)]
        public virtual extern object SetParagraphBorder([In] AdvRtfEngineBorderTypeConstants BorderType, [In, Optional, DefaultParameterValue(AdvRtfEngineBorderStyleConstants.BorderStyle_Single)] AdvRtfEngineBorderStyleConstants BorderStyle, [In, Optional, DefaultParameterValue(AdvRtfEngineBorderWidthConstants.BorderWidth_050PT)] AdvRtfEngineBorderWidthConstants BorderWidth, [In, Optional] uint Color);
        /// <summary>
        /// Looks up a border by a short index. GetParagraphBorderT looks it up by border type.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x30)]
        public virtual extern object GetParagraphBorderI([In] short Index, [In, Out] ref AdvRTFEngineBorderInfo BorderInfo);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x31)]
        public virtual extern object GetParagraphBorderT([In] AdvRtfEngineBorderTypeConstants Type, [In, Out] ref AdvRTFEngineBorderInfo BorderInfo);
        /// <summary>
        /// Both flags go in one call, with KeepLinesTogether defaulting to true and
        /// KeepWithNextParagraph to false. Calling it with no arguments therefore sends (true,
        /// false).
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(50)]
        public virtual extern object SetParagraphLinesNoBreak([In] bool KeepLinesTogether = true, [In] bool KeepWithNextParagraph = false);
        /// <summary>
        /// This getter and the next one read back the two flags that SetParagraphLinesNoBreak sets
        /// together.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x33)]
        public virtual extern bool GetParagraphKeepLinesTogetherSpecs();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x34)]
        public virtual extern bool GetParagraphKeepWithNextSpecs();
        /// <summary>
        /// Takes no arguments. Only the engine determines how the state it sets is later reported
        /// by GetParagraphWidowOrphanControl.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x35)]
        public virtual extern object SetParagraphWidowOrphanControl();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x36)]
        public virtual extern bool GetParagraphWidowOrphanControl();
        /// <summary>
        /// The default Language here is 0x400, which differs from the 0x409 default used by the
        /// OpenDocument family. Omitting the argument in the two places sends different numbers.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x37)]
        public virtual extern object StartLanguageRegion([In] ushort Language = 0x400, [In] AdvRtfEngineLanguageIDTypeConstants LanguageIDType = AdvRtfEngineLanguageIDTypeConstants.LanguageIDType_Plain);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x38)]
        public virtual extern object EndLanguageRegion();
        /// <summary>
        /// Sets the whole paragraph format from one struct that is copied in and back out.
        /// GetParagraphFormat at DispId 0x3a fills the same struct type.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x39)]
        public virtual extern object SetParagraphFormat([In, Out] ref AdvRTFEngineParagraphProperties ParagraphProperties);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x3a)]
        public virtual extern object GetParagraphFormat([In, Out] ref AdvRTFEngineParagraphProperties ParagraphProperties);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x3b)]
        public virtual extern object ResetAllParagraphPropertiesToDefault();
        /// <summary>
        /// Header and footer locations use separate enum types, AdvRtfEngineHeaderLocationConstants
        /// and AdvRtfEngineFooterLocationConstants, so a value of one type cannot be passed to the
        /// other's methods without a cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(60)]
        public virtual extern object StartHeader([In] AdvRtfEngineHeaderLocationConstants HeaderLocation = AdvRtfEngineHeaderLocationConstants.Header_AllPages);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x3d)]
        public virtual extern object EndHeader();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x3e)]
        public virtual extern object StartFooter([In] AdvRtfEngineFooterLocationConstants FooterLocation = AdvRtfEngineFooterLocationConstants.Footer_AllPages);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x3f)]
        public virtual extern object EndFooter();
        /// <summary>
        /// Sets header content from a string in one call. Buffer defaults to an empty string and
        /// HeaderLocation to Header_AllPages.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x40)]
        public virtual extern object SetHeader([In] AdvRtfEngineHeaderLocationConstants HeaderLocation = AdvRtfEngineHeaderLocationConstants.Header_AllPages, [In, MarshalAs(UnmanagedType.BStr)] string Buffer = "");
        /// <summary>
        /// Sets footer content from a string in one call, mirroring SetHeader: the buffer defaults
        /// to "" and the location to Footer_AllPages.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x41)]
        public virtual extern object SetFooter([In] AdvRtfEngineFooterLocationConstants FooterLocation = AdvRtfEngineFooterLocationConstants.Footer_AllPages, [In, MarshalAs(UnmanagedType.BStr)] string Buffer = "");
        /// <summary>
        /// The 1.25 default is the same value used for DefaultTabSpacing in SetDocumentFormatD and
        /// SetDocumentFormatDD.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x42)]
        public virtual extern object SetDefaultTabs([In] double Spacing = 1.25);
        /// <summary>
        /// Only Title is required. Each of the other six metadata strings is sent as "" when
        /// omitted.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x44)]
        public virtual extern object SetDocumentInfo([In, MarshalAs(UnmanagedType.BStr)] string Title, [In, MarshalAs(UnmanagedType.BStr)] string Subject = "", [In, MarshalAs(UnmanagedType.BStr)] string Author = "", [In, MarshalAs(UnmanagedType.BStr)] string Company = "", [In, MarshalAs(UnmanagedType.BStr)] string Category = "", [In, MarshalAs(UnmanagedType.BStr)] string Keywords = "", [In, MarshalAs(UnmanagedType.BStr)] string Comments = "");
        /// <summary>
        /// AddAllDefaultFonts has no default, unlike the color, style and list table starters,
        /// which default their flag to true. Every call must pass it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x45)]
        public virtual extern object StartDocumentFontTable([In] bool AddAllDefaultFonts);
        /// <summary>
        /// The font is passed as a VARIANT by reference. The caller boxes a value into object, and
        /// whatever the engine writes into the VARIANT comes back as a new object in that variable.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(70)]
        public virtual extern object WriteFontToFontTableS([In, Out, MarshalAs(UnmanagedType.Struct)] ref object LogFont);
        /// <summary>
        /// PitchAndFamily and CharSet are bytes, limited to 0 through 255.
        /// StdPanoseFontSpecification is sent as "" when omitted.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x47)]
        public virtual extern object WriteFontToFontTableD([In] byte PitchAndFamily, [In] byte CharSet, [In, MarshalAs(UnmanagedType.BStr)] string FontFaceName, [In, MarshalAs(UnmanagedType.BStr)] string StdPanoseFontSpecification = "");
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x48)]
        public virtual extern object EndDocumentFontTable();
        /// <summary>
        /// AddAllDefaultColors defaults to true here, whereas StartDocumentFontTable requires its
        /// matching flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x49)]
        public virtual extern object StartDocumentColorTable([In] bool AddAllDefaultColors = true);
        /// <summary>
        /// Adds one 32-bit unsigned color, the same type SetFontColor takes.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x4a)]
        public virtual extern object WriteColorToColorTable([In] uint Color);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x4b)]
        public virtual extern object EndDocumentColorTable();
        /// <summary>
        /// Calling this with no arguments sends true, false, TOC_FromTemplate, true and
        /// TabLeader_Dots. WriteStylesForTOC takes the same TOC options separately.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x4c)]
        public virtual extern object StartDocumentStylesTable([In] bool AddAllDefaultStyles = true, [In] bool NumberedHeadingStyles = false, [In] AdvRtfEngineTableOfContentsConstants TOCStyle = AdvRtfEngineTableOfContentsConstants.TOC_FromTemplate, [In] bool TOCRightAlignPageNumber = true, [In] AdvRtfEngineTabLeaderConstants TOCTabLeaderType = AdvRtfEngineTabLeaderConstants.TabLeader_Dots);
        /// <summary>
        /// All three structs are by-reference parameters marked [In] only, unlike the [In, Out]
        /// structs of WriteStyleToStylesTableD.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x4d)]
        public virtual extern object WriteStyleToStylesTableS([In] ref AdvRTFEngineStyleSheet Style, [In] ref AdvRTFEngineCharacterProperties CharsProps, [In] ref AdvRTFEngineParagraphProperties ParProps);
        /// <summary>
        /// DispId 0x88 is 136, although the method is declared between 0x4d and 0x4e. StyleName and
        /// CharacterStyle are required, and both property structs are copied in and back out.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x88)]
        public virtual extern object WriteStyleToStylesTableD([In, MarshalAs(UnmanagedType.BStr)] string StyleName, [In] bool CharacterStyle, [In, Out] ref AdvRTFEngineCharacterProperties CharacterProperties, [In, Out] ref AdvRTFEngineParagraphProperties ParagraphProperties, [In, MarshalAs(UnmanagedType.BStr)] string BaseStyleName = "", [In, MarshalAs(UnmanagedType.BStr)] string NextStyleName = "", [In] bool AutoUpdateStyle = false, [In] bool HiddenStyle = false);
        /// <summary>
        /// TOCStyle is required. The other three options have the same defaults as the matching
        /// parameters of StartDocumentStylesTable.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x4e)]
        public virtual extern object WriteStylesForTOC([In] AdvRtfEngineTableOfContentsConstants TOCStyle, [In] bool RightAlignPageNumber = true, [In] AdvRtfEngineTabLeaderConstants TabLeader = AdvRtfEngineTabLeaderConstants.TabLeader_Dots, [In] bool NumberedHeadingStyles = false);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x4f)]
        public virtual extern object EndDocumentStylesTable();
        /// <summary>
        /// Takes the same four count-and-array pairs as the end of OpenDocument, but none of them
        /// is optional here, so every argument must be supplied, even if it is 0 and null.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(80)]
        public virtual extern object CreateDefaultRTFHeader([In] short AdditionalFontCount, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_RECORD)] AdvRTFEngineLogFont[] LogFont, [In] short AdditionalColorCount, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UI4)] uint[] Color, [In] short AdditionalStylesCount, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_RECORD)] AdvRTFEngineStyleSheet[] Style, [In] short AdditionalListsCount, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_RECORD)] AdvRTFEngineListProperties[] Lists);
        /// <summary>
        /// StyleName defaults to "" and OnlyNextParagraph to false.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x51)]
        public virtual extern object SetStyle([In, MarshalAs(UnmanagedType.BStr)] string StyleName = "", [In] bool OnlyNextParagraph = false);
        /// <summary>
        /// Declared void, so unlike WriteText it returns no VARIANT; the interop layer reports
        /// failure only by throwing.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x5b)]
        public virtual extern void WriteImage([In, MarshalAs(UnmanagedType.BStr)] string FileName);
        /// <summary>
        /// Text is required, while Style defaults to "" and ReplaceFieldCodes to false. WriteTextS
        /// has the same parameters but returns nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x5c)]
        public virtual extern object WriteText([In, MarshalAs(UnmanagedType.BStr)] string Text, [In, MarshalAs(UnmanagedType.BStr)] string Style = "", [In] bool ReplaceFieldCodes = false);
        /// <summary>
        /// Unlike WriteText, Text is optional here, so WriteParagraph() with no arguments is a
        /// valid call that sends "", "" and false.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x5d)]
        public virtual extern object WriteParagraph([In, MarshalAs(UnmanagedType.BStr)] string Text = "", [In, MarshalAs(UnmanagedType.BStr)] string Style = "", [In] bool ReplaceFieldCodes = false);
        /// <summary>
        /// Jumps is a short that defaults to 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x5e)]
        public virtual extern object WriteParagraphJump([In] short Jumps = 1);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x5f)]
        public virtual extern object WritePageJump();
        /// <summary>
        /// Both arguments are required: a continuity flag and a short starting number.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60)]
        public virtual extern object SetSectionFirstPageNumber([In] bool IsContinuous, [In] short StartPageNumber);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x61)]
        public virtual extern object SetSectionWithTitlePage();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x62)]
        public virtual extern object SetSectionPageNumberFormat([In] AdvRtfEnginePageNumberFormatConstants NumberFormat);
        /// <summary>
        /// A predefined header kind and a location are required along with the left string. The
        /// center and right strings default to "".
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x66)]
        public virtual extern object SetSpecialHeader([In] AdvRtfEnginePredefinedHeaderConstants Header, [In] AdvRtfEngineHeaderLocationConstants HeaderLocation, [In, MarshalAs(UnmanagedType.BStr)] string LeftAlignedStr, [In, MarshalAs(UnmanagedType.BStr)] string CenterAlignedStr = "", [In, MarshalAs(UnmanagedType.BStr)] string RightAlignedStr = "");
        /// <summary>
        /// The footer counterpart of SetSpecialHeader, with the same string defaults, using the
        /// predefined-footer and footer-location enums.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x67)]
        public virtual extern object SetSpecialFooter([In] AdvRtfEnginePredefinedFooterConstants Footer, [In] AdvRtfEngineFooterLocationConstants FooterLocation, [In, MarshalAs(UnmanagedType.BStr)] string LeftAlignedStr, [In, MarshalAs(UnmanagedType.BStr)] string CenterAlignedStr = "", [In, MarshalAs(UnmanagedType.BStr)] string RightAlignedStr = "");
        /// <summary>
        /// All three aligned strings are required here, unlike SetSpecialHeader, where center and
        /// right are optional.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68)]
        public virtual extern object SetSpecialHeader_BorderType([In] AdvRtfEngineHeaderLocationConstants HeaderLocation, [In, MarshalAs(UnmanagedType.BStr)] string LeftAlignedStr, [In, MarshalAs(UnmanagedType.BStr)] string CenterAlignedStr, [In, MarshalAs(UnmanagedType.BStr)] string RightAlignedStr);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x69)]
        public virtual extern object SetSpecialFooter_BorderType([In] AdvRtfEngineFooterLocationConstants FooterLocation, [In, MarshalAs(UnmanagedType.BStr)] string LeftAlignedStr, [In, MarshalAs(UnmanagedType.BStr)] string CenterAlignedStr, [In, MarshalAs(UnmanagedType.BStr)] string RightAlignedStr);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6a)]
        public virtual extern object SetSpecialHeader_ProductType([In] AdvRtfEngineHeaderLocationConstants HeaderLocation, [In, MarshalAs(UnmanagedType.BStr)] string LeftAlignedStr, [In, MarshalAs(UnmanagedType.BStr)] string CenterAlignedStr, [In, MarshalAs(UnmanagedType.BStr)] string RightAlignedStr);
        /// <summary>
        /// Sets the section format from a struct. SetSectionFormatD, at DispId 0x8a, takes the
        /// common fields as separate arguments instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6c)]
        public virtual extern object SetSectionFormatS([In, Out] ref AdvRTFEngineSectionProperties SectionProperties);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6d)]
        public virtual extern object GetSectionFormat([In, Out] ref AdvRTFEngineSectionProperties SectionProperties);
        /// <summary>
        /// Takes no arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(110)]
        public virtual extern object SetDocumentWithFacingPages();
        /// <summary>
        /// StartBookmark and EndBookmark each take the bookmark name, so the same string is passed
        /// to both.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x70)]
        public virtual extern object StartBookmark([In, MarshalAs(UnmanagedType.BStr)] string BookMarkName);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x71)]
        public virtual extern object EndBookmark([In, MarshalAs(UnmanagedType.BStr)] string BookMarkName);
        /// <summary>
        /// Takes a bookmark name together with the text to write, in one call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x72)]
        public virtual extern object WriteBookmarkOnline([In, MarshalAs(UnmanagedType.BStr)] string BookMarkName, [In, MarshalAs(UnmanagedType.BStr)] string Text);
        /// <summary>
        /// NotePosition defaults to NotePosition_Default, while SetDocumentNotesPositions defaults
        /// its positions to NotePosition_Bottom.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x73)]
        public virtual extern object WriteFootnote([In, MarshalAs(UnmanagedType.BStr)] string TextNote, [In] AdvRtfEngineNotePositionConstants NotePosition = AdvRtfEngineNotePositionConstants.NotePosition_Default);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x74)]
        public virtual extern object WriteEndnote([In, MarshalAs(UnmanagedType.BStr)] string TextNote, [In] AdvRtfEngineNotePositionConstants NotePosition = AdvRtfEngineNotePositionConstants.NotePosition_Default);
        /// <summary>
        /// Only FieldType is required. AdditionalInfo and InitialInfo default to "".
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x75)]
        public virtual extern object WriteField([In] AdvRtfEngineFieldTypeConstants FieldType, [In, MarshalAs(UnmanagedType.BStr)] string AdditionalInfo = "", [In, MarshalAs(UnmanagedType.BStr)] string InitialInfo = "");
        /// <summary>
        /// Returns a double computed by the engine for the given text. The units are not shown
        /// here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x76)]
        public virtual extern double GetTextWidth([In, MarshalAs(UnmanagedType.BStr)] string Text);
        /// <summary>
        /// Prefix and Suffix default to "", and HasTotalNumberOfPages defaults to true.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x77)]
        public virtual extern object WriteFormattedPageNumber([In, MarshalAs(UnmanagedType.BStr)] string Prefix = "", [In, MarshalAs(UnmanagedType.BStr)] string Suffix = "", [In] bool HasTotalNumberOfPages = true);
        /// <summary>
        /// Rows and Columns are shorts, and all five arguments are required. Widths is sent as a
        /// VT_R8 SAFEARRAY, and its length is not checked against Columns on the managed side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x7c)]
        public virtual extern object StartTableDirectAccess([In] short Rows, [In] short Columns, [In] AdvRtfEngineWidthConstants WidthType, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_R8)] double[] Widths, [In] bool NumericData);
        /// <summary>
        /// Title defaults to true, so SetTableTitleRow(r) marks a row. Passing false must be done
        /// explicitly.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x7d)]
        public virtual extern object SetTableTitleRow([In] short RowIndex, [In] bool Title = true);
        /// <summary>
        /// Takes a rectangle given by start and end rows and columns, all shorts.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x7e)]
        public virtual extern object SetTableMergedCells([In] short StartRow, [In] short StartColumn, [In] short EndRow, [In] short EndColumn);
        /// <summary>
        /// Takes a short row and column. UnselectCellInTable, at DispId 0xb7, takes no arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x7f)]
        public virtual extern object SelectCellInTable([In] short Row, [In] short Column);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x80)]
        public virtual extern object SetTableExplodeCells([In] short Row, [In] short Column);
        /// <summary>
        /// DownToUp defaults to true.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x81)]
        public virtual extern object WriteTableCellVertical([In] short Row, [In] short Column, [In, MarshalAs(UnmanagedType.BStr)] string CellContent, [In] bool DownToUp = true);
        /// <summary>
        /// Every style argument after Row and Column is optional. CharFormat defaults to -1 as an
        /// int, not as the font-attribute enum, so callers who pass attributes cast them to int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(130)]
        public virtual extern object SetTableCellStyleD([In] short Row, [In] short Column, [In] AdvRtfEngineBorderStyleConstants BorderStyle = AdvRtfEngineBorderStyleConstants.BorderStyle_Single, [In] AdvRtfEngineBorderTypeConstants Borders = AdvRtfEngineBorderTypeConstants.BorderType_All, [In] AdvRtfEngineAlignTypeConstants AlignStyle = AdvRtfEngineAlignTypeConstants.AlignType_Left, [In] int CharFormat = -1, [In] AdvRtfEngineCellVertTextAlignConstants VertTextAlign = AdvRtfEngineCellVertTextAlignConstants.CellVertTextAlign_TopAligned, [In] bool Inclusive = false);
        /// <summary>
        /// Back and Front are sent as 0 when omitted, and ShadingPercent defaults to 0. Texture
        /// defaults to TextureType_None.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x83)]
        public virtual extern object SetTableCellShading([In] short Row, [In] short Column, [In, Optional, DefaultParameterValue(AdvRtfEngineTextureTypeConstants.TextureType_None)] AdvRtfEngineTextureTypeConstants Texture, [In, Optional] uint Back, [In, Optional] uint Front, [In] short ShadingPercent = 0);
        /// <summary>
        /// Takes the same shading arguments as SetTableCellShading, applied to a rectangle given by
        /// four shorts.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x84)]
        public virtual extern object SetTableRangeShading([In] short StartRow, [In] short StartColumn, [In] short EndRow, [In] short EndColumn, [In, Optional, DefaultParameterValue(AdvRtfEngineTextureTypeConstants.TextureType_None)] AdvRtfEngineTextureTypeConstants Texture, [In, Optional] uint Back, [In, Optional] uint Front, [In] short ShadingPercent = 0);
        /// <summary>
        /// Writes one string into a cell addressed by a short row and column.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x85)]
        public virtual extern object WriteTableCell([In] short Row, [In] short Column, [In, MarshalAs(UnmanagedType.BStr)] string Text);
        /// <summary>
        /// Takes a single CellsText string for a whole rectangle. How it is split among the cells
        /// is decided by the engine.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x86)]
        public virtual extern object WriteTableRange([In] short StartRow, [In] short StartColumn, [In] short EndRow, [In] short EndColumn, [In, MarshalAs(UnmanagedType.BStr)] string CellsText);
        /// <summary>
        /// Only ColumnCount is required. Omitted Sizes and Spaces arrays are sent as null, and
        /// DefaultColumnSpace defaults to 1.25.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x89)]
        public virtual extern object SetSectionColumnsFormat([In] short ColumnCount, [In, Optional, DefaultParameterValue(false)] bool VerticalLine, [In, Optional, DefaultParameterValue(1.25)] double DefaultColumnSpace, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_R8)] double[] Sizes, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_R8)] double[] Spaces);
        /// <summary>
        /// The position defaults 1.2699999809265137 are the single-precision value nearest 1.27
        /// widened to double, so they are not equal to the literal 1.27. Landscape and HasTitlePage
        /// both default to true, while SetDocumentFormatD defaults Landscape to false.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x8a)]
        public virtual extern object SetSectionFormatD([In] AdvRtfEngineSectionBreakTypeConstants SectBreak = AdvRtfEngineSectionBreakTypeConstants.SectionBreak_None, [In] double HeaderPosition = 1.2699999809265137, [In] double FooterPosition = 1.2699999809265137, [In] AdvRtfEnginePageNumberFormatConstants PageNoFormat = AdvRtfEnginePageNumberFormatConstants.PageNumberFormat_Decimal, [In] short StartPageNumber = 1, [In] bool ContinousNumbering = true, [In] bool HasTitlePage = true, [In] bool Landscape = true);
        /// <summary>
        /// Both structs are copied in and back out.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x8b)]
        public virtual extern object SetPaperS([In, Out] ref AdvRTFEnginePaperInfo PaperInfo, [In, Out] ref AdvRTFEngineMarginInfo MarginInfo);
        /// <summary>
        /// MarginInfo is an optional ref struct. Omitting it in C# passes a temporary struct with
        /// every field at its default value. PaperWidth and PaperHeight default to 0.0.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x8c)]
        public virtual extern object SetPaperD([In, Optional, DefaultParameterValue(AdvRtfEnginePaperSizeConstants.PaperSize_A4)] AdvRtfEnginePaperSizeConstants PaperSize, [In, Out, Optional] ref AdvRTFEngineMarginInfo MarginInfo, [In] double PaperWidth = 0.0, [In] double PaperHeight = 0.0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x8d)]
        public virtual extern object SetDocumentInLandscapeFormat();
        /// <summary>
        /// StartPageNumber is a short that defaults to 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x8e)]
        public virtual extern object SetDocumentStartPageNumber([In] short StartPageNumber = 1);
        /// <summary>
        /// Language is required here, and LanguageIDType defaults to LanguageIDType_Plain.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x8f)]
        public virtual extern object SetDocumentDefaultLanguage([In] ushort Language, [In] AdvRtfEngineLanguageIDTypeConstants LanguageIDType = AdvRtfEngineLanguageIDTypeConstants.LanguageIDType_Plain);
        /// <summary>
        /// Returns the language for the ID type given. LanguageIDType defaults to
        /// LanguageIDType_Plain, the same default the setter uses.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x90)]
        public virtual extern ushort GetDocumentDefaultLanguage([In] AdvRtfEngineLanguageIDTypeConstants LanguageIDType = AdvRtfEngineLanguageIDTypeConstants.LanguageIDType_Plain);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x91)]
        public virtual extern object SetDocumentWidowOrphanControl();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x92)]
        public virtual extern bool GetDocumentWidowOrphanControl();
        /// <summary>
        /// Both positions default to NotePosition_Bottom, so calling it with no arguments sets both
        /// to bottom.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x93)]
        public virtual extern object SetDocumentNotesPositions([In] AdvRtfEngineNotePositionConstants FootnotesPosition = AdvRtfEngineNotePositionConstants.NotePosition_Bottom, [In] AdvRtfEngineNotePositionConstants EndnotesPosition = AdvRtfEngineNotePositionConstants.NotePosition_Bottom);
        /// <summary>
        /// The footnote and endnote positions are read back by two separate getters, each returning
        /// the position enum.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x94)]
        public virtual extern AdvRtfEngineNotePositionConstants GetDocumentFootnotesPosition();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x95)]
        public virtual extern AdvRtfEngineNotePositionConstants GetDocumentEndnotesPosition();
        /// <summary>
        /// The 0.75 default matches the HyphenationHotZone default in SetDocumentFormatD and
        /// SetDocumentFormatDD.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(150)]
        public virtual extern object SetDocumentHyphenationHotZone([In] double HyphenationHotZone = 0.75);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x97)]
        public virtual extern double GetDocumentHyphenationHotZone();
        /// <summary>
        /// Every argument is optional. The three bools default to true here, while
        /// SetDocumentFormatD defaults its matching flags to false. An omitted Color is sent as 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x98)]
        public virtual extern object SetDocumentBordersD([In, Optional, DefaultParameterValue(AdvRtfEngineBorderTypeConstants.BorderType_All)] AdvRtfEngineBorderTypeConstants Type, [In, Optional, DefaultParameterValue(true)] bool AlignPageAndPrgraphBrdrs, [In, Optional, DefaultParameterValue(true)] bool PageBorderSurroundHeader, [In, Optional, DefaultParameterValue(true)] bool PageBorderSurroundFooter, [In, Optional, DefaultParameterValue(AdvRtfEngineBorderStyleConstants.BorderStyle_Single)] AdvRtfEngineBorderStyleConstants Style, [In, Optional, DefaultParameterValue(AdvRtfEngineBorderWidthConstants.BorderWidth_050PT)] AdvRtfEngineBorderWidthConstants Width, [In, Optional] uint Color);
        /// <summary>
        /// This is the struct form of SetDocumentBordersD. The three bools keep the same true
        /// defaults as the D form.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x99)]
        public virtual extern object SetDocumentBordersS([In, Out] ref AdvRTFEngineBorderInfo BorderInfo, [In] bool AlignPageAndPrgraphBrdrs = true, [In] bool PageBorderSurroundHeader = true, [In] bool PageBorderSurroundFooter = true);
        /// <summary>
        /// Sets the whole document format from one struct that is copied in and back out.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x9a)]
        public virtual extern object SetDocumentFormatS([In, Out] ref AdvRTFEngineDocumentProperties DocumentProperties);
        /// <summary>
        /// PaperInfo and MarginInfo are required refs, and BorderInfo is an optional ref at the
        /// end. Omitting BorderInfo in C# passes a defaulted temporary.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x9b)]
        public virtual extern object SetDocumentFormatD([In, Out] ref AdvRTFEnginePaperInfo PaperInfo, [In, Out] ref AdvRTFEngineMarginInfo MarginInfo, [In, Optional, DefaultParameterValue((short) 1)] short StartPageNumber, [In, Optional, DefaultParameterValue(false)] bool FacingPages, [In, Optional, DefaultParameterValue(false)] bool Landscape, [In, Optional, DefaultParameterValue(1.25)] double DefaultTabSpacing, [In, Optional, DefaultParameterValue((ushort) 0x409)] ushort Language, [In, Optional, DefaultParameterValue((ushort) 0x804)] ushort LanguageEA, [In, Optional, DefaultParameterValue((ushort) 0x439)] ushort LanguageSAME, [In, Optional, DefaultParameterValue(AdvRtfEngineLanguageIDTypeConstants.LanguageIDType_Plain)] AdvRtfEngineLanguageIDTypeConstants LanguageIDType, [In, Optional, DefaultParameterValue(true)] bool EnableWidowOrphanControl, [In, Optional, DefaultParameterValue(AdvRtfEngineNotePositionConstants.NotePosition_Bottom)] AdvRtfEngineNotePositionConstants FootnotesPosition, [In, Optional, DefaultParameterValue(AdvRtfEngineNotePositionConstants.NotePosition_Bottom)] AdvRtfEngineNotePositionConstants EndnotePositions, [In, Optional, DefaultParameterValue(0.75)] double HyphenationHotZone, [In, Optional, DefaultParameterValue(false)] bool AlignPageAndParagraphBorders, [In, Optional, DefaultParameterValue(false)] bool PageBorderSurroundHeader, [In, Optional, DefaultParameterValue(false)] bool PageBorderSurroundFooter, [In, Out, Optional] ref AdvRTFEngineBorderInfo BorderInfo);
        /// <summary>
        /// TableFollow defaults to false.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x9c)]
        public virtual extern object WriteSectionColumnJump([In] bool TableFollow = false);
        /// <summary>
        /// Type defaults to SectionJump_PageJump.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x9d)]
        public virtual extern object WriteSectionJump([In] AdvRtfEngineSectionJumpConstants Type = AdvRtfEngineSectionJumpConstants.SectionJump_PageJump);
        /// <summary>
        /// Only LevelDepth is required. IncludePageNumber defaults to true and BookmarkRange to "".
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x9e)]
        public virtual extern object WriteTOCLD([In] short LevelDepth, [In] bool IncludePageNumber = true, [In, MarshalAs(UnmanagedType.BStr)] string BookmarkRange = "");
        /// <summary>
        /// StyleLookedFor is required, and TOCLevel defaults to 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x9f)]
        public virtual extern object WriteTOCSLF([In, MarshalAs(UnmanagedType.BStr)] string StyleLookedFor, [In] short TOCLevel = 1, [In] bool IncludePageNumber = true, [In, MarshalAs(UnmanagedType.BStr)] string BookmarkRange = "");
        /// <summary>
        /// LevelCount goes with two parallel arrays, TOCLevels as VT_I2 and StylesLookedFor as
        /// VT_BSTR. Managed code does not check that their lengths match LevelCount.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(160)]
        public virtual extern object WriteTOCLC([In] short LevelCount, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I2)] short[] TOCLevels, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] StylesLookedFor, [In] bool IncludePageNumber = true, [In, MarshalAs(UnmanagedType.BStr)] string BookmarkRange = "");
        /// <summary>
        /// AddAllDefaultLists defaults to true, like the color and style table starters.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xa1)]
        public virtual extern object StartDocumentListTable([In] bool AddAllDefaultLists = true);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xa2)]
        public virtual extern object WriteListToListTableS([In, Out] ref AdvRTFEngineListProperties ListProperties);
        /// <summary>
        /// ListNumberingType is an optional VT_I4 array that is sent as null when omitted.
        /// NumberOfLevels defaults to 1, and Suffix defaults to ".".
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xa3)]
        public virtual extern object WriteListToListTableD([In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string ListName, [In, Optional, DefaultParameterValue((short) 1)] short NumberOfLevels, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] AdvRtfEngineListNumberingConstants[] ListNumberingType, [In] AdvRtfEngineListJustifyConstants Justify = AdvRtfEngineListJustifyConstants.ListJustify_Left, [In] AdvRtfEngineListSeparatorConstants ListSeparator = AdvRtfEngineListSeparatorConstants.ListSeparator_FollowTab, [In] AdvRtfEngineBulletTypeConstants BulletType = AdvRtfEngineBulletTypeConstants.BulletType_None, [In, MarshalAs(UnmanagedType.BStr)] string Suffix = ".");
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xa4)]
        public virtual extern object EndDocumentListTable();
        /// <summary>
        /// Defaults are A4 paper, width and height 0.0, margins of 2.5, and header and footer
        /// margins of 1.25, all given as plain doubles instead of the MarginInfo struct.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xa5)]
        public virtual extern object SetPaperAndDocumentMargin([In] AdvRtfEnginePaperSizeConstants PaperSize = AdvRtfEnginePaperSizeConstants.PaperSize_A4, [In] double PaperWidth = 0.0, [In] double PaperHeight = 0.0, [In] double LeftMargin = 2.5, [In] double RightMargin = 2.5, [In] double TopMargin = 2.5, [In] double BottomMargin = 2.5, [In] double HeaderMargin = 1.25, [In] double FooterMargin = 1.25);
        /// <summary>
        /// Takes the paper size and margins as separate scalars with the same defaults as
        /// SetPaperAndDocumentMargin, followed by the same trailing settings and optional
        /// BorderInfo ref as SetDocumentFormatD.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xa6)]
        public virtual extern object SetDocumentFormatDD([In, Optional, DefaultParameterValue(AdvRtfEnginePaperSizeConstants.PaperSize_A4)] AdvRtfEnginePaperSizeConstants PaperSize, [In, Optional, DefaultParameterValue(0.0)] double PaperWidth, [In, Optional, DefaultParameterValue(0.0)] double PaperHeight, [In, Optional, DefaultParameterValue(2.5)] double LeftMargin, [In, Optional, DefaultParameterValue(2.5)] double RightMargin, [In, Optional, DefaultParameterValue(2.5)] double TopMargin, [In, Optional, DefaultParameterValue(2.5)] double BottomMargin, [In, Optional, DefaultParameterValue(1.25)] double HeaderMargin, [In, Optional, DefaultParameterValue(1.25)] double FooterMargin, [In, Optional, DefaultParameterValue((short) 1)] short StartPageNumber, [In, Optional, DefaultParameterValue(false)] bool FacingPages, [In, Optional, DefaultParameterValue(false)] bool Landscape, [In, Optional, DefaultParameterValue(1.25)] double DefaultTabSpacing, [In, Optional, DefaultParameterValue((ushort) 0x409)] ushort Language, [In, Optional, DefaultParameterValue((ushort) 0x804)] ushort LanguageEA, [In, Optional, DefaultParameterValue((ushort) 0x439)] ushort LanguageSAME, [In, Optional, DefaultParameterValue(AdvRtfEngineLanguageIDTypeConstants.LanguageIDType_Plain)] AdvRtfEngineLanguageIDTypeConstants LanguageIDType, [In, Optional, DefaultParameterValue(true)] bool EnableWidowOrphanControl, [In, Optional, DefaultParameterValue(AdvRtfEngineNotePositionConstants.NotePosition_Bottom)] AdvRtfEngineNotePositionConstants FootnotesPosition, [In, Optional, DefaultParameterValue(AdvRtfEngineNotePositionConstants.NotePosition_Bottom)] AdvRtfEngineNotePositionConstants EndnotePositions, [In, Optional, DefaultParameterValue(0.75)] double HyphenationHotZone, [In, Optional, DefaultParameterValue(false)] bool AlignPageAndParagraphBorders, [In, Optional, DefaultParameterValue(false)] bool PageBorderSurroundHeader, [In, Optional, DefaultParameterValue(false)] bool PageBorderSurroundFooter, [In, Out, Optional] ref AdvRTFEngineBorderInfo BorderInfo);
        /// <summary>
        /// Takes one row of cell strings as a VT_BSTR SAFEARRAY.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x79)]
        public virtual extern object WriteDefinitionsTableRow([In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] RowCells);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x7a)]
        public virtual extern object EndDefinitionsTable();
        /// <summary>
        /// Only ColumnsCount and Contents are required. Each optional array is sent as null when
        /// omitted, and WidthType defaults to Width_Proportion.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xa9)]
        public virtual extern object WriteTableOnlineSD([In] short ColumnsCount, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] Contents, [In, Optional, DefaultParameterValue(AdvRtfEngineWidthConstants.Width_Proportion)] AdvRtfEngineWidthConstants WidthType, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_R8)] double[] Widths, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] AdvRtfEngineBorderStyleConstants[] BorderStyles, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] AdvRtfEngineBorderTypeConstants[] Borders, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] AdvRtfEngineAlignTypeConstants[] AlignStyle, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] AdvRtfEngineFontAttributesConstants[] FontAttributes);
        /// <summary>
        /// Differs from WriteTableOnlineSD by adding table-wide border style and type scalars,
        /// which default to BorderStyle_Double and BorderType_All, and a trailing VT_RECORD array
        /// of texture structs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(170)]
        public virtual extern object WriteTableOnlineD([In] short ColumnsCount, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] Contents, [In, Optional, DefaultParameterValue(AdvRtfEngineWidthConstants.Width_Proportion)] AdvRtfEngineWidthConstants WidthType, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_R8)] double[] Widths, [In, Optional, DefaultParameterValue(AdvRtfEngineBorderStyleConstants.BorderStyle_Double)] AdvRtfEngineBorderStyleConstants TableBorderStyles, [In, Optional, DefaultParameterValue(AdvRtfEngineBorderTypeConstants.BorderType_All)] AdvRtfEngineBorderTypeConstants TableBorders, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] AdvRtfEngineBorderStyleConstants[] BorderStyles, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] AdvRtfEngineBorderTypeConstants[] Borders, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] AdvRtfEngineAlignTypeConstants[] AlignStyle, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] AdvRtfEngineFontAttributesConstants[] FontAttributes, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_RECORD)] tagAdvRTFEngineTextureInfo[] TextureInfo);
        /// <summary>
        /// Formats columns by a string array of style names instead of per-column border, alignment
        /// and font arrays.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xab)]
        public virtual extern object WriteTableOnlineS([In] short ColumnsCount, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] Contents, [In, Optional, DefaultParameterValue(AdvRtfEngineWidthConstants.Width_Proportion)] AdvRtfEngineWidthConstants WidthType, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_R8)] double[] Widths, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] Styles);
        /// <summary>
        /// The title count, widths, titles and title styles are required. The contents count
        /// defaults to 0, and the contents arrays are sent as null when omitted.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xac)]
        public virtual extern object StartDefinitionsTable([In] short TitleColumnCount, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_R8)] double[] TitlesWidths, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] Titles, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] TitleStyles, [In, Optional, DefaultParameterValue((short) 0)] short ContentsColCount, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_R8)] double[] ContentsWidths, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] ContentsStyles);
        /// <summary>
        /// NumericData defaults to true here, but StartTableDirectAccess requires it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xad)]
        public virtual extern object StartTable([In] short ColumnsCount, [In] AdvRtfEngineWidthConstants WidthType, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_R8)] double[] Widths, [In] bool NumericData = true);
        /// <summary>
        /// The default separator contains one backslash followed by "par ", the RTF paragraph
        /// control word, because "\\" in a C# literal is a single backslash. FirstReusedColumn
        /// defaults to 2.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xae)]
        public virtual extern object SetTableVirtualColumns([In] short ColumnsDisplayed, [In] short FirstReusedColumn = 2, [In] AdvRtfEngineRowSeparatorConstants RowSeparator = AdvRtfEngineRowSeparatorConstants.RowSeparator_Border, [In, MarshalAs(UnmanagedType.BStr)] string VirtualSeparator = "\\par ");
        /// <summary>
        /// Takes one VT_BSTR array of style names.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xaf)]
        public virtual extern object SetTableDataFormatS([In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] Styles);
        /// <summary>
        /// All four enum arrays are [In, Out] SAFEARRAYs, so element changes made by the engine can
        /// come back into the caller's arrays.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xb0)]
        public virtual extern object SetTableDataFormatSD([In, Out, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] AdvRtfEngineBorderStyleConstants[] BorderStyles, [In, Out, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] AdvRtfEngineBorderTypeConstants[] Borders, [In, Out, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] AdvRtfEngineAlignTypeConstants[] AlignStyles, [In, Out, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] AdvRtfEngineFontAttributesConstants[] FontAttributes);
        /// <summary>
        /// Sets one column by ColumnNo. FontAttributes defaults to -1 as an int, and Inclusive to
        /// false.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xb1)]
        public virtual extern object SetTableDataFormatD([In] short ColumnNo, [In] AdvRtfEngineBorderStyleConstants BorderStyle = AdvRtfEngineBorderStyleConstants.BorderStyle_Single, [In] AdvRtfEngineBorderTypeConstants Borders = AdvRtfEngineBorderTypeConstants.BorderType_All, [In] AdvRtfEngineAlignTypeConstants AlignStyle = AdvRtfEngineAlignTypeConstants.AlignType_Left, [In] int FontAttributes = -1, [In] bool Inclusive = false);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xb2)]
        public virtual extern object EndTable();
        /// <summary>
        /// Six arrays travel side by side: cell strings, four VT_I4 enum arrays and a VT_RECORD
        /// texture array. None has a default, and their lengths are not compared on the managed
        /// side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xb3)]
        public virtual extern object WriteTableLine([In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] Cells, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] AdvRtfEngineBorderStyleConstants[] BorderStyles, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] AdvRtfEngineBorderTypeConstants[] Borders, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] AdvRtfEngineAlignTypeConstants[] AlignStyle, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] AdvRtfEngineFontAttributesConstants[] FontAttributes, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_RECORD)] tagAdvRTFEngineTextureInfo[] TextureInfo);
        /// <summary>
        /// Titles is marked [In, Out], unlike the otherwise identical WriteTableTitleS, which
        /// passes it [In] only and returns nothing. RepeatOnNewPage defaults to true.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(180)]
        public virtual extern object WriteTableTitle([In] short TitleColumnsCount, [In, Out, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] Titles, [In, MarshalAs(UnmanagedType.BStr)] string Style, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I2)] short[] StartColumn, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I2)] short[] EndColumn, [In] bool RepeatOnNewPage = true);
        /// <summary>
        /// Both doubles default to 0.0.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xb5)]
        public virtual extern object SetParagraphHanging([In] double HangingIndent = 0.0, [In] double LeftIndent = 0.0);
        /// <summary>
        /// ExcludeData defaults to false.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xb6)]
        public virtual extern object SetSpecialFooter_FileInfo([In] AdvRtfEngineFooterLocationConstants FooterLocation, [In] bool ExcludeData = false);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xb7)]
        public virtual extern object UnselectCellInTable();
        /// <summary>
        /// Takes no arguments. It is named as the counterpart of StartTableDirectAccess, at DispId
        /// 0x7c.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xb8)]
        public virtual extern object EndTableDirectAccess();
        /// <summary>
        /// The section struct is copied in and back out, and Sizes and Spaces are required VT_R8
        /// arrays.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xb9)]
        public virtual extern object WriteColumnsFormat([In, Out] ref AdvRTFEngineSectionProperties SectionProperties, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_R8)] double[] Sizes, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_R8)] double[] Spaces);
        /// <summary>
        /// Takes a short column number. ResetTableAllColumnBorders takes none.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xbb)]
        public virtual extern object ResetTableColumnBorders([In] short ColumnNo);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xbc)]
        public virtual extern object ResetTableAllColumnBorders();
        /// <summary>
        /// Takes the same optional style arguments as SetTableCellStyleD, applied to a rectangle.
        /// CharFormat again defaults to -1 as an int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xbd)]
        public virtual extern object SetTableRangeStyleD([In] short StartRow, [In] short StartColumn, [In] short EndRow, [In] short EndColumn, [In] AdvRtfEngineBorderStyleConstants BorderStyle = AdvRtfEngineBorderStyleConstants.BorderStyle_Single, [In] AdvRtfEngineBorderTypeConstants Borders = AdvRtfEngineBorderTypeConstants.BorderType_All, [In] AdvRtfEngineAlignTypeConstants AlignStyle = AdvRtfEngineAlignTypeConstants.AlignType_Left, [In] int CharFormat = -1, [In] AdvRtfEngineCellVertTextAlignConstants VertTextAlign = AdvRtfEngineCellVertTextAlignConstants.CellVertTextAlign_TopAligned, [In] bool Inclusive = false);
        /// <summary>
        /// Takes the styles as a single string for the rectangle.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(190)]
        public virtual extern object SetTableRangeStyleS([In] short StartRow, [In] short StartColumn, [In] short EndRow, [In] short EndColumn, [In, MarshalAs(UnmanagedType.BStr)] string Styles);
        /// <summary>
        /// NumberOfProperties goes with a VT_RECORD array of property structs. The position struct
        /// is copied in and back out. The text and its style default to "".
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xbf)]
        public virtual extern object WriteShape([In, Out] ref AdvRTFEngineShapePosition ShapePosition, [In] short NumberOfProperties, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_RECORD)] AdvRTFEngineShapeProperties[] ShapeProperties, [In] AdvRtfEngineShapeWrapingStyleConstants WrappingStyle = AdvRtfEngineShapeWrapingStyleConstants.ShapeWraptingStyle_None, [In, MarshalAs(UnmanagedType.BStr)] string TextInShape = "", [In, MarshalAs(UnmanagedType.BStr)] string TextStyle = "");
        /// <summary>
        /// Takes the same position, properties and wrapping arguments as WriteShape, but no text.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xc0)]
        public virtual extern object StartShape([In, Out] ref AdvRTFEngineShapePosition ShapePosition, [In] short NumberOfProperties, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_RECORD)] AdvRTFEngineShapeProperties[] ShapeProperties, [In] AdvRtfEngineShapeWrapingStyleConstants WrappingStyle = AdvRtfEngineShapeWrapingStyleConstants.ShapeWraptingStyle_None);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xc1)]
        public virtual extern object EndShape();
        /// <summary>
        /// The four geometry doubles and both strings are required, and the wrapping and origin
        /// enums have defaults.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xc2)]
        public virtual extern object WriteFrame([In] double Top, [In] double Left, [In] double Width, [In] double Height, [In, MarshalAs(UnmanagedType.BStr)] string TextInFrame, [In, MarshalAs(UnmanagedType.BStr)] string TextStyle, [In] AdvRtfEngineShapeWrapingStyleConstants WrappingStyle = AdvRtfEngineShapeWrapingStyleConstants.ShapeWraptingStyle_None, [In] AdvRtfEngineShapeHorizontalOriginConstants HorizontalOrigin = AdvRtfEngineShapeHorizontalOriginConstants.ShapeHorizontalOrigin_FromColumn, [In, ComAliasName("RTFENGINECOMLib.AdvRtfEngineShapeVeritcalOriginConstants")] AdvRtfEngineShapeVeritcalOriginConstants VerticalOrigin = AdvRtfEngineShapeVeritcalOriginConstants.ShapeVerticalOrigin_FromParagraph);
        /// <summary>
        /// Takes the same geometry and origin arguments as WriteFrame, but no text.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xc3)]
        public virtual extern object StartFrame([In] double Top, [In] double Left, [In] double Width, [In] double Height, [In] AdvRtfEngineShapeWrapingStyleConstants WrappingStyle = AdvRtfEngineShapeWrapingStyleConstants.ShapeWraptingStyle_None, [In] AdvRtfEngineShapeHorizontalOriginConstants HorizontalOrigin = AdvRtfEngineShapeHorizontalOriginConstants.ShapeHorizontalOrigin_FromColumn, [In, ComAliasName("RTFENGINECOMLib.AdvRtfEngineShapeVeritcalOriginConstants")] AdvRtfEngineShapeVeritcalOriginConstants VerticalOrigin = AdvRtfEngineShapeVeritcalOriginConstants.ShapeVerticalOrigin_FromParagraph);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xc4)]
        public virtual extern object EndFrame();
        /// <summary>
        /// AdditionalPropertiesCount defaults to -1. piPicScaleX and piPicScaleY are optional ref
        /// ints that start at 0. If they are omitted in C#, whatever the engine writes to them is
        /// lost. The image format defaults to ImageFormat_BMP.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xc5)]
        public virtual extern object WriteImageInPictureFrame([In, Out] ref AdvRTFEngineShapePosition ShapePosition, [In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string ImageFileName, [In, Optional, DefaultParameterValue(AdvRtfEngineImageFormatConstants.ImageFormat_BMP)] AdvRtfEngineImageFormatConstants ImageFormat, [In, Optional, DefaultParameterValue(AdvRtfEngineShapeWrapingStyleConstants.ShapeWraptingStyle_None)] AdvRtfEngineShapeWrapingStyleConstants WrappingStyle, [In, Optional, DefaultParameterValue((short) -1)] short AdditionalPropertiesCount, [In, Out, Optional] ref AdvRTFEngineShapeProperties AdditionalShapeProperties, [In, Out, Optional, DefaultParameterValue(0)] ref int piPicScaleX, [In, Out, Optional, DefaultParameterValue(0)] ref int piPicScaleY, [In] double dRotationAngleDegrees = 0.0);
        /// <summary>
        /// AdditionalPropertiesCount defaults to -1, and the optional ref properties struct is
        /// passed as a defaulted temporary when omitted.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xc6)]
        public virtual extern object StartPictureFrame([In, Out] ref AdvRTFEngineShapePosition ShapePosition, [In, Optional, DefaultParameterValue(AdvRtfEngineShapeWrapingStyleConstants.ShapeWraptingStyle_None)] AdvRtfEngineShapeWrapingStyleConstants WrappingStyle, [In, Optional, DefaultParameterValue((short) -1)] short AdditionalPropertiesCount, [In, Out, Optional] ref AdvRTFEngineShapeProperties AdditionalShapeProperties);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xc7)]
        public virtual extern object EndPictureFrame();
        /// <summary>
        /// ImageFormat defaults to ImageFormat_BMP, as in WriteImageInPictureFrame and
        /// SetCompanyLogo.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(200)]
        public virtual extern object WritePageBackground([In, MarshalAs(UnmanagedType.BStr)] string ImageFileName, [In] AdvRtfEngineImageFormatConstants ImageFormat = AdvRtfEngineImageFormatConstants.ImageFormat_BMP);
        /// <summary>
        /// Only Name is required, and the other five strings default to "".
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xc9)]
        public virtual extern object SetCompanyInfo([In, MarshalAs(UnmanagedType.BStr)] string Name, [In, MarshalAs(UnmanagedType.BStr)] string Address = "", [In, MarshalAs(UnmanagedType.BStr)] string Phone = "", [In, MarshalAs(UnmanagedType.BStr)] string Fax = "", [In, MarshalAs(UnmanagedType.BStr)] string EMail = "", [In, MarshalAs(UnmanagedType.BStr)] string URL = "");
        /// <summary>
        /// FileName is an optional ref string marshalled as a BSTR. A value written back by the
        /// engine replaces the caller's string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xca)]
        public virtual extern object SetCompanyLogo([In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string FileName, [In] AdvRtfEngineImageFormatConstants ImageFormat = AdvRtfEngineImageFormatConstants.ImageFormat_BMP);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xcb)]
        public virtual extern object SetCurrentTitle([In, MarshalAs(UnmanagedType.BStr)] string Title);
        /// <summary>
        /// ReferencesCount defaults to 0, and the two arrays are sent as null when omitted. The
        /// count is not compared with the array lengths.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xcc)]
        public virtual extern object SetStudyInfo([In, MarshalAs(UnmanagedType.BStr)] string Name, [In, Optional, DefaultParameterValue((short) 0)] short ReferencesCount, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_R8)] double[] ReferencesSize, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] References);
        /// <summary>
        /// NoBreak defaults to true.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xcd)]
        public virtual extern object SetHeaderPageNoBreak([In] bool NoBreak = true);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xce)]
        public virtual extern object WriteHeaderPage1();
        /// <summary>
        /// Parts is a plain int. The meaning of its bits is not shown here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xcf)]
        public virtual extern object WriteHeaderPage2([In] int Parts);
        /// <summary>
        /// PartsAndJumpsCount goes with a VT_I4 array of AdvRtfEngineHeaderPagePartsConstants
        /// values.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xd0)]
        public virtual extern object WriteHeaderPage([In] short PartsAndJumpsCount, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] AdvRtfEngineHeaderPagePartsConstants[] PartsAndJumps);
        /// <summary>
        /// Both position getters return shorts.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xd1)]
        public virtual extern short GetCurrentColumn();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(210)]
        public virtual extern short GetCurrentSection();
        /// <summary>
        /// DateTime is passed as a string, not a DateTime value, so any formatting happens before
        /// the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xd3)]
        public virtual extern object SetDocumentDateTime([In, MarshalAs(UnmanagedType.BStr)] string DateTime);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xd4)]
        public virtual extern object WriteHeaderPage_StudyInfo();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xd5)]
        public virtual extern object WriteHeaderPage_CompanyInfo();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xd6)]
        public virtual extern object WriteHeaderPage_Title();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xd7)]
        public virtual extern object WriteHeaderPage_DateTime();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xd8)]
        public virtual extern object WriteHeaderPage_Revisions();
        /// <summary>
        /// The count defaults to 0 and the arrays to null, with RowsCount last, defaulting to 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xda)]
        public virtual extern object SetRevisionsInfo([In, Optional, DefaultParameterValue((short) 0)] short ColumnsCount, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] ColumnsTitles, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_R8)] double[] RevisionsWidth, [In] short RowsCount = 0);
        /// <summary>
        /// ListIndex defaults to -1, and the indents default to 0.0. SetParagraphListN chooses the
        /// list by name instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xdb)]
        public virtual extern object SetParagraphListI([In] short ListIndex = -1, [In] double HangingIndent = 0.0, [In] double LeftIndent = 0.0, [In] AdvRtfEngineListLevelConstants OutlineLevel = AdvRtfEngineListLevelConstants.ListLevel_Level1);
        /// <summary>
        /// ListName is required, and the other arguments have the same defaults as
        /// SetParagraphListI.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(220)]
        public virtual extern object SetParagraphListN([In, MarshalAs(UnmanagedType.BStr)] string ListName, [In] double HangingIndent = 0.0, [In] double LeftIndent = 0.0, [In] AdvRtfEngineListLevelConstants OutlineLevel = AdvRtfEngineListLevelConstants.ListLevel_Level1);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xde)]
        public virtual extern object SetTableCellStyleS([In] short Row, [In] short Column, [In, MarshalAs(UnmanagedType.BStr)] string Styles);
        /// <summary>
        /// UserBMP defaults to the one-character string "0", not to an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xdf)]
        public virtual extern object SetSpecialHeader_ProductTypeTable([In] AdvRtfEngineHeaderLocationConstants HeaderLocation, [In, MarshalAs(UnmanagedType.BStr)] string LeftDocumentTitle, [In, MarshalAs(UnmanagedType.BStr)] string CenterDocumentTitle, [In, MarshalAs(UnmanagedType.BStr)] string RightDocumentTitle, [In, MarshalAs(UnmanagedType.BStr)] string UserBMP = "0");
        /// <summary>
        /// RemarksRowCount defaults to 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xe0)]
        public virtual extern object SetRemarksInfo([In] short RemarksRowCount = 1);
        /// <summary>
        /// BorderStyle and Borders are required. The shading values have the same defaults as
        /// SetTableCellShading.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xe1)]
        public virtual extern object SetTableNextLineFormat([In] AdvRtfEngineBorderStyleConstants BorderStyle, [In] AdvRtfEngineBorderTypeConstants Borders, [In, Optional, DefaultParameterValue(AdvRtfEngineTextureTypeConstants.TextureType_None)] AdvRtfEngineTextureTypeConstants Texture, [In, Optional] uint Back, [In, Optional] uint Front, [In] short ShadingPercent = 0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xe2)]
        public virtual extern object SetTableNumericSubst([In] AdvRtfEngineSubstitutionTypeConstants SubstType, [In] double Value, [In, MarshalAs(UnmanagedType.BStr)] string SubstValue);
        /// <summary>
        /// ColumnsCount goes with a VT_I2 array of columns and a VT_I4 array of formats.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xe3)]
        public virtual extern object SetTableNumericFormat([In] short ColumnsCount, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I2)] short[] Columns, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] int[] Formats);
        /// <summary>
        /// Sets the format for one column. It is the single-column counterpart of
        /// SetTableNumericFormat.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xe5)]
        public virtual extern object SetTableNumericFormatI([In] short ColumnIndex, [In] int NumericFormat);
        /// <summary>
        /// This has the same layout as WriteTableLine, except that the cells are a VT_R8 array of
        /// doubles instead of strings.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(230)]
        public virtual extern object WriteTableLineD([In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_R8)] double[] Cells, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] AdvRtfEngineBorderStyleConstants[] BorderStyles, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] AdvRtfEngineBorderTypeConstants[] Borders, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] AdvRtfEngineAlignTypeConstants[] AlignStyle, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] AdvRtfEngineFontAttributesConstants[] FontAttributes, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_RECORD)] tagAdvRTFEngineTextureInfo[] TextureInfo);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xe7)]
        public virtual extern object WriteHeaderPage_Remarks();
        /// <summary>
        /// The default 0.029999999329447746 is the single-precision value nearest 0.03 widened to
        /// double. SetTableLeftEdgePosition uses the same default.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xe8)]
        public virtual extern object SetSpaceBetweenTableCells([In] double Space = 0.029999999329447746);
        /// <summary>
        /// Returns a double. Because of the single-precision default, comparing it with the literal
        /// 0.03 does not give equality.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xe9)]
        public virtual extern double GetSpaceBetweenTableCells();
        /// <summary>
        /// Has no Mode parameter and no font, color, style or list arrays, so only the path, the
        /// language values and the header flag reach the engine.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xea)]
        public virtual extern object OpenDocumentS([In, MarshalAs(UnmanagedType.BStr)] string PathFile, [In] ushort Language = 0x409, [In] ushort LanguageEA = 0x804, [In] ushort LanguageSAME = 0x439, [In] AdvRtfEngineLanguageIDTypeConstants LanguageIDType = AdvRtfEngineLanguageIDTypeConstants.LanguageIDType_Plain, [In] bool CreateDefaultRTFHeader = true);
        /// <summary>
        /// ResetSectionProperties defaults to false.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xeb)]
        public virtual extern object StartNewSection([In] bool ResetSectionProperties = false);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xec)]
        public virtual extern object SetTableLeftEdgePosition([In] double Space = 0.029999999329447746);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xed)]
        public virtual extern double GetTableLeftEdgePosition();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xef)]
        public virtual extern object StartFileTable();
        /// <summary>
        /// FSTypes and FilePath are required, and SubdocName defaults to "".
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(240)]
        public virtual extern object WriteFileInFileTable([In] AdvRtfEngineFileSystemConstants FSTypes, [In, MarshalAs(UnmanagedType.BStr)] string FilePath, [In, MarshalAs(UnmanagedType.BStr)] string SubdocName = "");
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xf1)]
        public virtual extern object EndFileTable();
        /// <summary>
        /// Takes the subdocument name, the same kind of string that WriteFileInFileTable accepts as
        /// SubdocName.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xf2)]
        public virtual extern object InsertSubdocument([In, MarshalAs(UnmanagedType.BStr)] string SubdocName);
        /// <summary>
        /// Returns a managed copy of the BSTR path held by the engine.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xf4)]
        public virtual extern string GetDocumentPath();
        /// <summary>
        /// Returns a double. The units are not shown here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xf5)]
        public virtual extern double GetMaximalAvailableWidth();
        /// <summary>
        /// Declared void. The three extra strings default to "".
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xf6)]
        public virtual extern void WriteSymbolText([In, MarshalAs(UnmanagedType.BStr)] string Symbol, [In, MarshalAs(UnmanagedType.BStr)] string ExtraText = "", [In, MarshalAs(UnmanagedType.BStr)] string SubscriptText = "", [In, MarshalAs(UnmanagedType.BStr)] string SuperscriptText = "");
        /// <summary>
        /// Has the same parameters and defaults as WriteText, but it is void, so no VARIANT comes
        /// back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xf7)]
        public virtual extern void WriteTextS([In, MarshalAs(UnmanagedType.BStr)] string Text, [In, MarshalAs(UnmanagedType.BStr)] string Style = "", [In] bool ReplaceFieldCodes = false);
        /// <summary>
        /// This is the void form of WriteTableLine, with the same six arrays and the same
        /// marshalling.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xf8)]
        public virtual extern void WriteTableLineS([In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] Cells, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] AdvRtfEngineBorderStyleConstants[] BorderStyles, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] AdvRtfEngineBorderTypeConstants[] Borders, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] AdvRtfEngineAlignTypeConstants[] AlignStyle, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] AdvRtfEngineFontAttributesConstants[] FontAttributes, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_RECORD)] tagAdvRTFEngineTextureInfo[] TextureInfo);
        /// <summary>
        /// This is the void form of WriteTableTitle. Titles is [In] here rather than [In, Out].
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xf9)]
        public virtual extern void WriteTableTitleS([In] short TitleColumnsCount, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] Titles, [In, MarshalAs(UnmanagedType.BStr)] string Style, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I2)] short[] StartColumn, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I2)] short[] EndColumn, [In] bool RepeatOnNewPage = true);
        /// <summary>
        /// The event is extern like the methods. Handlers added with += are connected by the
        /// runtime to the COM connection point for IAdvRtfDocumentEngineEvent, and they run when
        /// the engine raises it.
        /// </summary>
        public virtual extern event IAdvRtfDocumentEngineEvent_RTFEngineErrorEventHandler RTFEngineError;
    }
}
