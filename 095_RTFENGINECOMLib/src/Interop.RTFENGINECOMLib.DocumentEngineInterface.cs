/*
 * Declares the managed view of a COM document-writing object. Through it, .NET code opens an
 * output path; sets character, paragraph, section, page and document formatting; writes text,
 * tables, fields, notes, shapes, frames and images; and finally closes the document. The interface
 * is dual, so each call goes either through the vtable in declaration order or through IDispatch
 * by its DispId, and the runtime supplies every method body. Formatting state such as the current
 * font, paragraph settings, tab list and selected table cell lives inside the COM object: setters
 * change it, and the many parameterless getters read it back, so each call acts on whatever
 * earlier calls left in place. Most methods hand back a VARIANT boxed as object, structured
 * settings travel as ref records, and lists of values travel as SAFEARRAYs.
 */
namespace  RTFENGINECOMLib
{
   using System;
   using System.Runtime.CompilerServices;
   using System.Runtime.InteropServices;

   /// <summary>
   /// The Guid is the interface ID that the runtime passes to QueryInterface, so the COM object
   /// must implement exactly this IID. ComImport means no managed class implements the interface;
   /// calls are forwarded to the native object. Because the runtime assigns vtable slots in
   /// declaration order after the seven IUnknown and IDispatch slots, reordering, inserting or
   /// removing a member shifts every later slot and breaks early-bound calls, whatever the DispIds
   /// say. Failing HRESULTs come back as exceptions, since no member uses PreserveSig.
   /// </summary>
   [Guid("7B862B17-83E7-47BE-AC18-ED41433C7F69")]
   [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
   [ComImport]
   public interface IAdvRtfDocumentEngine
   {
      /// <summary>
      /// Opens the output at PathFile and can seed the header tables in the same call. Each
      /// Additional...Count travels separately from its array (LogFont, Color, Style, Lists), and
      /// nothing here compares the two, so the caller keeps each count equal to its array length.
      /// Omitted arrays go out as null SAFEARRAYs and omitted counts as 0. The returned object is
      /// the method's VARIANT result and carries no declared type. The language defaults 1033, 2052
      /// and 1081 are the same ones OpenDocumentS, SetDocumentFormatD and SetDocumentFormatDD use.
      /// </summary>
      [DispId(1)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object OpenDocument([In, MarshalAs(UnmanagedType.BStr)] string PathFile, [In, Optional, DefaultParameterValue(AdvRtfEngineAccessModeConstants.AccessMode_Overwrite)] AdvRtfEngineAccessModeConstants Mode, [In, Optional, DefaultParameterValue((ushort) 1033)] ushort Language, [In, Optional, DefaultParameterValue((ushort) 2052)] ushort LanguageEA, [In, Optional, DefaultParameterValue((ushort) 1081)] ushort LanguageSAME, [In, Optional, DefaultParameterValue(AdvRtfEngineLanguageIDTypeConstants.LanguageIDType_Plain)] AdvRtfEngineLanguageIDTypeConstants LanguageIDType, [In, Optional, DefaultParameterValue(true)] bool CreateDefaultRTFHeader, [In, Optional, DefaultParameterValue((short) 0)] short AdditionalFontCount, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD)] AdvRTFEngineLogFont[] LogFont, [In, Optional, DefaultParameterValue((short) 0)] short AdditionalColorCount, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI4)] uint[] Color, [In, Optional, DefaultParameterValue((short) 0)] short AdditionalStylesCount, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD)] AdvRTFEngineStyleSheet[] Style, [In, Optional, DefaultParameterValue((short) 0)] short AdditionalListsCount, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD)] AdvRTFEngineListProperties[] Lists);

      /// <summary>
      /// Same leading parameters as OpenDocument, but the list ends after the colour table, so
      /// styles and lists cannot be seeded here. Its DispId is 99, not the next number after
      /// OpenDocument's 1, and late-bound callers must use 99.
      /// </summary>
      [DispId(99)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object OpenDocumentA([In, MarshalAs(UnmanagedType.BStr)] string PathFile, [In, Optional, DefaultParameterValue(AdvRtfEngineAccessModeConstants.AccessMode_Overwrite)] AdvRtfEngineAccessModeConstants Mode, [In, Optional, DefaultParameterValue((ushort) 1033)] ushort Language, [In, Optional, DefaultParameterValue((ushort) 2052)] ushort LanguageEA, [In, Optional, DefaultParameterValue((ushort) 1081)] ushort LanguageSAME, [In, Optional, DefaultParameterValue(AdvRtfEngineLanguageIDTypeConstants.LanguageIDType_Plain)] AdvRtfEngineLanguageIDTypeConstants LanguageIDType, [In, Optional, DefaultParameterValue(true)] bool CreateDefaultRTFHeader, [In, Optional, DefaultParameterValue((short) 0)] short AdditionalFontCount, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD)] AdvRTFEngineLogFont[] LogFont, [In, Optional, DefaultParameterValue((short) 0)] short AdditionalColorCount, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI4)] uint[] Color);

      /// <summary>
      /// Drops the font arguments, so the eighth argument here is AdditionalColorCount, where
      /// OpenDocumentA has AdditionalFontCount. Both are short, so a positional call such as (path,
      /// mode, l1, l2, l3, type, true, 2) still compiles after switching from A to B, but the 2
      /// then counts colours instead of fonts; named arguments prevent that.
      /// </summary>
      [DispId(100)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object OpenDocumentB([In, MarshalAs(UnmanagedType.BStr)] string PathFile, [In, Optional, DefaultParameterValue(AdvRtfEngineAccessModeConstants.AccessMode_Overwrite)] AdvRtfEngineAccessModeConstants Mode, [In, Optional, DefaultParameterValue((ushort) 1033)] ushort Language, [In, Optional, DefaultParameterValue((ushort) 2052)] ushort LanguageEA, [In, Optional, DefaultParameterValue((ushort) 1081)] ushort LanguageSAME, [In, Optional, DefaultParameterValue(AdvRtfEngineLanguageIDTypeConstants.LanguageIDType_Plain)] AdvRtfEngineLanguageIDTypeConstants LanguageIDType, [In, Optional, DefaultParameterValue(true)] bool CreateDefaultRTFHeader, [In, Optional, DefaultParameterValue((short) 0)] short AdditionalColorCount, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI4)] uint[] Color);

      /// <summary>
      /// UpdateFields defaults to false as a plain C# default compiled into each call site. Like
      /// every bool on this COM interface, it crosses the boundary as a VARIANT_BOOL.
      /// </summary>
      [DispId(2)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object CloseDocument([In] bool UpdateFields = false);

      [DispId(3)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object EndDestination();

      /// <summary>
      /// Text defaults to an empty BSTR. The bool parameter named EndDestination is separate from
      /// the parameterless EndDestination method above; with named arguments, EndDestination: true
      /// refers to this bool.
      /// </summary>
      [DispId(4)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object StartDestination([In, MarshalAs(UnmanagedType.BStr)] string Text = "", [In] bool EndDestination = false);

      /// <summary>
      /// The face name crosses as a BSTR. GetFontIndex and GetFont take no arguments and read the
      /// engine's current font back, the first as a short index and the second as a name.
      /// </summary>
      [DispId(5)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetFont([In, MarshalAs(UnmanagedType.BStr)] string FontName);

      [DispId(6)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      short GetFontIndex();

      [DispId(7)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.BStr)]
      string GetFont();

      /// <summary>
      /// FontSize is a short, so it can carry values from -32768 to 32767 only; GetFontSize returns
      /// the engine's current value in the same type.
      /// </summary>
      [DispId(8)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetFontSize([In] short FontSize);

      [DispId(9)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      short GetFontSize();

      /// <summary>
      /// Color is a 32-bit uint tagged as stdole.OLE_COLOR and is passed unchanged. A
      /// System.Drawing.Color must first be turned into that integer form, for example with
      /// (uint)ColorTranslator.ToOle(c). GetFontColor returns the same form.
      /// </summary>
      [DispId(10)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetFontColor([In, ComAliasName("stdole.OLE_COLOR")] uint Color);

      [DispId(11)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: ComAliasName("stdole.OLE_COLOR")]
      uint GetFontColor();

      /// <summary>
      /// The plural form takes a value of AdvRtfEngineFontAttributesConstants as one argument. The
      /// singular SetFontProperty below pairs one attribute with an explicit bool, so it can clear
      /// an attribute as well as set it.
      /// </summary>
      [DispId(12)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetFontProperties([In] AdvRtfEngineFontAttributesConstants FontAttributes);

      [DispId(13)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetFontProperty([In] AdvRtfEngineFontAttributesConstants FontAttribute, [In] bool Value);

      /// <summary>
      /// ToggleFontProperties and ToggleFontProperty share a signature and differ only in DispId
      /// (14 and 15), so late-bound callers must pick the right number.
      /// </summary>
      [DispId(14)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object ToggleFontProperties([In] AdvRtfEngineFontAttributesConstants FontAttribute);

      [DispId(15)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object ToggleFontProperty([In] AdvRtfEngineFontAttributesConstants FontAttribute);

      /// <summary>
      /// Reset comes in the same plural and singular pair as Set and Toggle;
      /// ResetAllFontPropertiesToDefault further down takes no argument at all.
      /// </summary>
      [DispId(16)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object ResetFontProperties([In] AdvRtfEngineFontAttributesConstants FontAttributes);

      [DispId(17)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object ResetFontProperty([In] AdvRtfEngineFontAttributesConstants FontAttribute);

      /// <summary>
      /// Returns a plain int rather than AdvRtfEngineFontAttributesConstants, so cast it before
      /// comparing with enum members. GetFontProperty answers for a single attribute as a bool
      /// instead.
      /// </summary>
      [DispId(18)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      int GetFontProperties();

      [DispId(19)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      bool GetFontProperty([In] AdvRtfEngineFontAttributesConstants FontAttribute);

      /// <summary>
      /// SetBold, SetUnderline and SetItalic each take a bool, and GetBold, GetUnderline and
      /// GetItalic read the engine's current value back. They are a per-attribute alternative to
      /// SetFontProperty.
      /// </summary>
      [DispId(20)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetBold([In] bool Bold);

      [DispId(21)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetUnderline([In] bool Underline);

      [DispId(22)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetItalic([In] bool Italic);

      [DispId(23)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      bool GetBold();

      [DispId(24)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      bool GetUnderline();

      [DispId(25)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      bool GetItalic();

      [DispId(26)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object ResetAllFontPropertiesToDefault();

      /// <summary>
      /// Every argument is optional. FontName defaults to an empty string, and FontAttributes and
      /// FontSize to -1. Color has no DefaultParameterValue, so an omitted Color is filled with
      /// default(uint), which is 0, and the engine receives the same value as an explicit 0.
      /// FontAttributes is an int, not the enum type, so any integer passes unchecked.
      /// </summary>
      [DispId(27)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetFontFormatD([In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string FontName, [In, Optional, DefaultParameterValue(-1)] int FontAttributes, [In, Optional, DefaultParameterValue((short) -1)] short FontSize, [In, Optional, ComAliasName("stdole.OLE_COLOR")] uint Color);

      /// <summary>
      /// The character record is passed by reference and marked In and Out, so fields the engine
      /// writes are copied back into the caller's variable after the call.
      /// </summary>
      [DispId(28)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetFontFormatS([In, Out, ComAliasName("RTFENGINECOMLib.AdvRTFEngineCharacterProperties")] ref AdvRTFEngineCharacterProperties CharacterProperties);

      /// <summary>
      /// Works only through the copy-back of the In/Out record: pass a local variable, and read the
      /// current character properties from it after the call, not from the VARIANT result.
      /// </summary>
      [DispId(29)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object GetFontFormat([In, Out, ComAliasName("RTFENGINECOMLib.AdvRTFEngineCharacterProperties")] ref AdvRTFEngineCharacterProperties CharacterProperties);

      /// <summary>
      /// The alignment travels as the enum's integer value; GetParagraphAlignment returns the same
      /// enum for the current paragraph settings.
      /// </summary>
      [DispId(30)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetParagraphAlignment([In] AdvRtfEngineAlignTypeConstants Justify);

      [DispId(31)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      AdvRtfEngineAlignTypeConstants GetParagraphAlignment();

      /// <summary>
      /// All three defaults are -1 rather than 0, and an explicit 0 is a different value. For
      /// example, SetParagraphIndentation(2) sends (2, -1, -1), while SetParagraphIndentation(2, 0,
      /// 0) sends zeros for the last two.
      /// </summary>
      [DispId(32)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetParagraphIndentation([In] double LeftIndent = -1, [In] double RightIndent = -1, [In] double FirstLineIndent = -1);

      /// <summary>
      /// The results come back through the three ref doubles, not through the VARIANT return.
      /// Optional with DefaultParameterValue(0) lets a caller leave some out, in which case the C#
      /// compiler passes temporaries and those values are dropped.
      /// </summary>
      [DispId(33)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object GetParagraphIndentation([In, Out, Optional, DefaultParameterValue(0d)] ref double LeftIndent, [In, Out, Optional, DefaultParameterValue(0d)] ref double RightIndent, [In, Out, Optional, DefaultParameterValue(0d)] ref double FirstLineIndent);

      /// <summary>
      /// Texture defaults to TextureType_None and ShadingPercent to 0. Back and Front have no
      /// DefaultParameterValue, so leaving them out sends 0 for each. SetParagraphShadingS below
      /// takes the same data as one tagAdvRTFEngineTextureInfo record.
      /// </summary>
      [DispId(34)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetParagraphShadingD([In, Optional, DefaultParameterValue(AdvRtfEngineTextureTypeConstants.TextureType_None)] AdvRtfEngineTextureTypeConstants Texture, [In, Optional, ComAliasName("stdole.OLE_COLOR")] uint Back, [In, Optional, ComAliasName("stdole.OLE_COLOR")] uint Front, [In] short ShadingPercent = 0);

      [DispId(35)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetParagraphShadingS([In, Out] ref tagAdvRTFEngineTextureInfo TextureInfo);

      /// <summary>
      /// Returns only the texture. GetParagraphShading fills the whole tagAdvRTFEngineTextureInfo
      /// record through its In/Out ref parameter.
      /// </summary>
      [DispId(36)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      AdvRtfEngineTextureTypeConstants GetParagraphTexture();

      [DispId(37)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object GetParagraphShading([In, Out] ref tagAdvRTFEngineTextureInfo TextureInfo);

      /// <summary>
      /// Spacing values are shorts defaulting to -1, just as SetParagraphIndentation defaults to
      /// -1; GetParagraphSpacing returns them through three ref shorts.
      /// </summary>
      [DispId(38)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetParagraphSpacing([In] short SpacesBefore = -1, [In] short SpacesAfter = -1, [In] short SpacesBetweenLines = -1);

      [DispId(39)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object GetParagraphSpacing([In, Out, Optional, DefaultParameterValue((short) 0)] ref short SpacesBefore, [In, Out, Optional, DefaultParameterValue((short) 0)] ref short SpacesAfter, [In, Out, Optional, DefaultParameterValue((short) 0)] ref short SpacesBetweenLines);

      /// <summary>
      /// TabCount travels apart from the three arrays. TabPos goes as a SAFEARRAY of doubles, and
      /// TabType and TabLeader go as SAFEARRAYs of 4-byte integers, the marshalled form of those
      /// enums. For three tabs, pass TabCount 3 and three entries in each array; nothing here
      /// checks the lengths against each other or against the count.
      /// </summary>
      [DispId(40)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetParagraphTabs([In] short TabCount, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] double[] TabPos, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] AdvRtfEngineTabTypeConstants[] TabType, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] AdvRtfEngineTabLeaderConstants[] TabLeader);

      /// <summary>
      /// Adds one tab described by an AdvRTFEngineTabInfo record. SetParagraphTabD below adds one
      /// from loose values and defaults to position 0, a left tab and no leader.
      /// </summary>
      [DispId(41)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetParagraphTabStruct([In, Out, ComAliasName("RTFENGINECOMLib.AdvRTFEngineTabInfo")] ref AdvRTFEngineTabInfo TabInfo);

      [DispId(42)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetParagraphTabD([In] double TabPos = 0, [In] AdvRtfEngineTabTypeConstants TabType = AdvRtfEngineTabTypeConstants.TabType_Left, [In] AdvRtfEngineTabLeaderConstants TabLeader = AdvRtfEngineTabLeaderConstants.TabLeader_None);

      /// <summary>
      /// Reads one tab of the engine's current list into the In/Out record, chosen by Index.
      /// GetParagraphTabsCount gives the number of tabs to iterate over.
      /// </summary>
      [DispId(43)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object GetParagraphTab([In] short Index, [In, Out, ComAliasName("RTFENGINECOMLib.AdvRTFEngineTabInfo")] ref AdvRTFEngineTabInfo TabInfo);

      /// <summary>
      /// Its DispId is 431, not 44, yet it is declared between DispIds 43 and 44. Its vtable slot
      /// follows GetParagraphTab because slots follow declaration order, not DispId.
      /// </summary>
      [DispId(431)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      short GetParagraphTabsCount();

      /// <summary>
      /// Takes no arguments and acts on the engine's stored tab list, the same list that
      /// GetParagraphTabsCount and GetParagraphTab read.
      /// </summary>
      [DispId(44)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object ResetParagraphTabs();

      /// <summary>
      /// Type defaults to BorderType_All, Style to BorderStyle_Single and Width to
      /// BorderWidth_050PT. The omitted Color becomes 0, as with the other OLE_COLOR parameters
      /// that lack a DefaultParameterValue.
      /// </summary>
      [DispId(45)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetParagraphBordersD([In, Optional, DefaultParameterValue(AdvRtfEngineBorderTypeConstants.BorderType_All)] AdvRtfEngineBorderTypeConstants Type, [In, Optional, DefaultParameterValue(AdvRtfEngineBorderStyleConstants.BorderStyle_Single)] AdvRtfEngineBorderStyleConstants Style, [In, Optional, DefaultParameterValue(AdvRtfEngineBorderWidthConstants.BorderWidth_050PT)] AdvRtfEngineBorderWidthConstants Width, [In, Optional, ComAliasName("stdole.OLE_COLOR")] uint Color);

      [DispId(46)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetParagraphBordersS([In, Out, ComAliasName("RTFENGINECOMLib.AdvRTFEngineBorderInfo")] ref AdvRTFEngineBorderInfo BorderInfo);

      /// <summary>
      /// Same as SetParagraphBordersD except that BorderType has no default and must be given, so
      /// one side at a time can be set.
      /// </summary>
      [DispId(47)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetParagraphBorder([In] AdvRtfEngineBorderTypeConstants BorderType, [In, Optional, DefaultParameterValue(AdvRtfEngineBorderStyleConstants.BorderStyle_Single)] AdvRtfEngineBorderStyleConstants BorderStyle, [In, Optional, DefaultParameterValue(AdvRtfEngineBorderWidthConstants.BorderWidth_050PT)] AdvRtfEngineBorderWidthConstants BorderWidth, [In, Optional, ComAliasName("stdole.OLE_COLOR")] uint Color);

      /// <summary>
      /// GetParagraphBorderI and GetParagraphBorderT fill the same In/Out record. The first selects
      /// the border by a short Index, and the second by an AdvRtfEngineBorderTypeConstants value.
      /// </summary>
      [DispId(48)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object GetParagraphBorderI([In] short Index, [In, Out, ComAliasName("RTFENGINECOMLib.AdvRTFEngineBorderInfo")] ref AdvRTFEngineBorderInfo BorderInfo);

      [DispId(49)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object GetParagraphBorderT([In] AdvRtfEngineBorderTypeConstants Type, [In, Out, ComAliasName("RTFENGINECOMLib.AdvRTFEngineBorderInfo")] ref AdvRTFEngineBorderInfo BorderInfo);

      /// <summary>
      /// Sets two flags at once, with defaults of true and false. They are read back separately
      /// through GetParagraphKeepLinesTogetherSpecs and GetParagraphKeepWithNextSpecs.
      /// </summary>
      [DispId(50)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetParagraphLinesNoBreak([In] bool KeepLinesTogether = true, [In] bool KeepWithNextParagraph = false);

      [DispId(51)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      bool GetParagraphKeepLinesTogetherSpecs();

      [DispId(52)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      bool GetParagraphKeepWithNextSpecs();

      /// <summary>
      /// Takes no argument, so it can only switch the setting on; GetParagraphWidowOrphanControl
      /// reads it back as a VARIANT_BOOL.
      /// </summary>
      [DispId(53)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetParagraphWidowOrphanControl();

      [DispId(54)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      bool GetParagraphWidowOrphanControl();

      /// <summary>
      /// Language defaults to 1024, which is not the 1033 default that OpenDocument uses. The
      /// region is closed by the parameterless EndLanguageRegion declared next.
      /// </summary>
      [DispId(55)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object StartLanguageRegion([In] ushort Language = 1024, [In] AdvRtfEngineLanguageIDTypeConstants LanguageIDType = AdvRtfEngineLanguageIDTypeConstants.LanguageIDType_Plain);

      [DispId(56)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object EndLanguageRegion();

      /// <summary>
      /// SetParagraphFormat and GetParagraphFormat exchange a full AdvRTFEngineParagraphProperties
      /// record by In/Out reference; the getter returns its data only through that record.
      /// </summary>
      [DispId(57)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetParagraphFormat([In, Out, ComAliasName("RTFENGINECOMLib.AdvRTFEngineParagraphProperties")] ref AdvRTFEngineParagraphProperties ParagraphProperties);

      [DispId(58)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object GetParagraphFormat([In, Out, ComAliasName("RTFENGINECOMLib.AdvRTFEngineParagraphProperties")] ref AdvRTFEngineParagraphProperties ParagraphProperties);

      /// <summary>
      /// Parameterless, like ResetAllFontPropertiesToDefault, and acts only on the engine's stored
      /// paragraph state.
      /// </summary>
      [DispId(59)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object ResetAllParagraphPropertiesToDefault();

      /// <summary>
      /// StartHeader and EndHeader bracket header content written with the ordinary write calls
      /// between them. StartFooter and EndFooter do the same for footers; nothing in this interface
      /// enforces the pairing.
      /// </summary>
      [DispId(60)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object StartHeader([In] AdvRtfEngineHeaderLocationConstants HeaderLocation = AdvRtfEngineHeaderLocationConstants.Header_AllPages);

      [DispId(61)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object EndHeader();

      [DispId(62)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object StartFooter([In] AdvRtfEngineFooterLocationConstants FooterLocation = AdvRtfEngineFooterLocationConstants.Footer_AllPages);

      [DispId(63)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object EndFooter();

      /// <summary>
      /// Sets header content in one call from Buffer instead of a Start/End bracket. Both
      /// parameters have defaults, so SetHeader() sends Header_AllPages and an empty string.
      /// </summary>
      [DispId(64)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetHeader([In] AdvRtfEngineHeaderLocationConstants HeaderLocation = AdvRtfEngineHeaderLocationConstants.Header_AllPages, [In, MarshalAs(UnmanagedType.BStr)] string Buffer = "");

      [DispId(65)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetFooter([In] AdvRtfEngineFooterLocationConstants FooterLocation = AdvRtfEngineFooterLocationConstants.Footer_AllPages, [In, MarshalAs(UnmanagedType.BStr)] string Buffer = "");

      /// <summary>
      /// The 1.25 default matches DefaultTabSpacing in SetDocumentFormatD and SetDocumentFormatDD.
      /// </summary>
      [DispId(66)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetDefaultTabs([In] double Spacing = 1.25);

      /// <summary>
      /// Only Title is required; the six other strings default to empty BSTRs, so
      /// SetDocumentInfo("T") sends "T" followed by six empty strings.
      /// </summary>
      [DispId(68)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetDocumentInfo([In, MarshalAs(UnmanagedType.BStr)] string Title, [In, MarshalAs(UnmanagedType.BStr)] string Subject = "", [In, MarshalAs(UnmanagedType.BStr)] string Author = "", [In, MarshalAs(UnmanagedType.BStr)] string Company = "", [In, MarshalAs(UnmanagedType.BStr)] string Category = "", [In, MarshalAs(UnmanagedType.BStr)] string Keywords = "", [In, MarshalAs(UnmanagedType.BStr)] string Comments = "");

      /// <summary>
      /// Opens the font table. AddAllDefaultFonts has no default, unlike the colour and style table
      /// starters. Entries are added with WriteFontToFontTableS or WriteFontToFontTableD, and the
      /// table is closed with EndDocumentFontTable.
      /// </summary>
      [DispId(69)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object StartDocumentFontTable([In] bool AddAllDefaultFonts);

      /// <summary>
      /// LogFont is a ref object marshalled as a VARIANT, not a typed record, so the caller boxes
      /// the value into an object variable. After the call, that variable holds whatever the engine
      /// wrote back.
      /// </summary>
      [DispId(70)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteFontToFontTableS([In, Out, MarshalAs(UnmanagedType.Struct)] ref object LogFont);

      /// <summary>
      /// PitchAndFamily and CharSet are single bytes, so values above 255 do not compile.
      /// StdPanoseFontSpecification defaults to an empty string.
      /// </summary>
      [DispId(71)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteFontToFontTableD([In] byte PitchAndFamily, [In] byte CharSet, [In, MarshalAs(UnmanagedType.BStr)] string FontFaceName, [In, MarshalAs(UnmanagedType.BStr)] string StdPanoseFontSpecification = "");

      [DispId(72)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object EndDocumentFontTable();

      /// <summary>
      /// Opens the colour table, with AddAllDefaultColors defaulting to true. Colours follow
      /// through WriteColorToColorTable as OLE_COLOR integers, and EndDocumentColorTable closes the
      /// table.
      /// </summary>
      [DispId(73)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object StartDocumentColorTable([In] bool AddAllDefaultColors = true);

      [DispId(74)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteColorToColorTable([In, ComAliasName("stdole.OLE_COLOR")] uint Color);

      [DispId(75)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object EndDocumentColorTable();

      /// <summary>
      /// The three table-of-contents arguments also appear in WriteStylesForTOC, but in a different
      /// order: NumberedHeadingStyles is second here and last there, so positional calls do not
      /// carry over between the two.
      /// </summary>
      [DispId(76)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object StartDocumentStylesTable([In] bool AddAllDefaultStyles = true, [In] bool NumberedHeadingStyles = false, [In] AdvRtfEngineTableOfContentsConstants TOCStyle = AdvRtfEngineTableOfContentsConstants.TOC_FromTemplate, [In] bool TOCRightAlignPageNumber = true, [In] AdvRtfEngineTabLeaderConstants TOCTabLeaderType = AdvRtfEngineTabLeaderConstants.TabLeader_Dots);

      /// <summary>
      /// The three records are passed by ref but marked In only, unlike the In/Out records
      /// elsewhere, so this call is not a way to read values back.
      /// </summary>
      [DispId(77)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteStyleToStylesTableS([In, ComAliasName("RTFENGINECOMLib.AdvRTFEngineStyleSheet")] ref AdvRTFEngineStyleSheet Style, [In, ComAliasName("RTFENGINECOMLib.AdvRTFEngineCharacterProperties")] ref AdvRTFEngineCharacterProperties CharsProps, [In, ComAliasName("RTFENGINECOMLib.AdvRTFEngineParagraphProperties")] ref AdvRTFEngineParagraphProperties ParProps);

      /// <summary>
      /// DispId 136 is declared between 77 and 78. Its two records are In/Out and come before the
      /// optional names, so they are always required. BaseStyleName and NextStyleName default to
      /// empty strings, and both flags default to false.
      /// </summary>
      [DispId(136)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteStyleToStylesTableD([In, MarshalAs(UnmanagedType.BStr)] string StyleName, [In] bool CharacterStyle, [In, Out, ComAliasName("RTFENGINECOMLib.AdvRTFEngineCharacterProperties")] ref AdvRTFEngineCharacterProperties CharacterProperties, [In, Out, ComAliasName("RTFENGINECOMLib.AdvRTFEngineParagraphProperties")] ref AdvRTFEngineParagraphProperties ParagraphProperties, [In, MarshalAs(UnmanagedType.BStr)] string BaseStyleName = "", [In, MarshalAs(UnmanagedType.BStr)] string NextStyleName = "", [In] bool AutoUpdateStyle = false, [In] bool HiddenStyle = false);

      /// <summary>
      /// RightAlignPageNumber defaults to true, TabLeader to dots and NumberedHeadingStyles to
      /// false, the same defaults StartDocumentStylesTable uses.
      /// </summary>
      [DispId(78)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteStylesForTOC([In] AdvRtfEngineTableOfContentsConstants TOCStyle, [In] bool RightAlignPageNumber = true, [In] AdvRtfEngineTabLeaderConstants TabLeader = AdvRtfEngineTabLeaderConstants.TabLeader_Dots, [In] bool NumberedHeadingStyles = false);

      [DispId(79)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object EndDocumentStylesTable();

      /// <summary>
      /// Takes the same four count/array pairs as the tail of OpenDocument, but none are optional
      /// here, so a header with no extras still needs 0 and null for each pair.
      /// </summary>
      [DispId(80)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object CreateDefaultRTFHeader([In] short AdditionalFontCount, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD)] AdvRTFEngineLogFont[] LogFont, [In] short AdditionalColorCount, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI4)] uint[] Color, [In] short AdditionalStylesCount, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD)] AdvRTFEngineStyleSheet[] Style, [In] short AdditionalListsCount, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD)] AdvRTFEngineListProperties[] Lists);

      /// <summary>
      /// Both parameters have defaults, so SetStyle() sends an empty name and OnlyNextParagraph
      /// false.
      /// </summary>
      [DispId(81)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetStyle([In, MarshalAs(UnmanagedType.BStr)] string StyleName = "", [In] bool OnlyNextParagraph = false);

      /// <summary>
      /// Returns void, so a failing HRESULT is the only result the caller sees, and it arrives as
      /// an exception.
      /// </summary>
      [DispId(91)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      void WriteImage([In, MarshalAs(UnmanagedType.BStr)] string FileName);

      /// <summary>
      /// Style defaults to empty and ReplaceFieldCodes to false. WriteTextS further down has the
      /// same parameters but returns void instead of a VARIANT.
      /// </summary>
      [DispId(92)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteText([In, MarshalAs(UnmanagedType.BStr)] string Text, [In, MarshalAs(UnmanagedType.BStr)] string Style = "", [In] bool ReplaceFieldCodes = false);

      /// <summary>
      /// Every parameter has a default, so WriteParagraph() sends empty text, an empty style and
      /// false.
      /// </summary>
      [DispId(93)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteParagraph([In, MarshalAs(UnmanagedType.BStr)] string Text = "", [In, MarshalAs(UnmanagedType.BStr)] string Style = "", [In] bool ReplaceFieldCodes = false);

      /// <summary>
      /// Jumps is a short defaulting to 1.
      /// </summary>
      [DispId(94)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteParagraphJump([In] short Jumps = 1);

      [DispId(95)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WritePageJump();

      /// <summary>
      /// Neither argument has a default. StartPageNumber is a short, limited to 32767.
      /// </summary>
      [DispId(96)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetSectionFirstPageNumber([In] bool IsContinuous, [In] short StartPageNumber);

      [DispId(97)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetSectionWithTitlePage();

      [DispId(98)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetSectionPageNumberFormat([In] AdvRtfEnginePageNumberFormatConstants NumberFormat);

      /// <summary>
      /// Only LeftAlignedStr is required; the centre and right strings default to empty. Header
      /// selects among AdvRtfEnginePredefinedHeaderConstants, and HeaderLocation selects the pages.
      /// </summary>
      [DispId(102)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetSpecialHeader([In] AdvRtfEnginePredefinedHeaderConstants Header, [In] AdvRtfEngineHeaderLocationConstants HeaderLocation, [In, MarshalAs(UnmanagedType.BStr)] string LeftAlignedStr, [In, MarshalAs(UnmanagedType.BStr)] string CenterAlignedStr = "", [In, MarshalAs(UnmanagedType.BStr)] string RightAlignedStr = "");

      /// <summary>
      /// Footer counterpart of SetSpecialHeader, with the same string defaults.
      /// </summary>
      [DispId(103)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetSpecialFooter([In] AdvRtfEnginePredefinedFooterConstants Footer, [In] AdvRtfEngineFooterLocationConstants FooterLocation, [In, MarshalAs(UnmanagedType.BStr)] string LeftAlignedStr, [In, MarshalAs(UnmanagedType.BStr)] string CenterAlignedStr = "", [In, MarshalAs(UnmanagedType.BStr)] string RightAlignedStr = "");

      /// <summary>
      /// Unlike SetSpecialHeader, all three strings are required here, and the same holds for the
      /// footer and product-type variants that follow.
      /// </summary>
      [DispId(104)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetSpecialHeader_BorderType([In] AdvRtfEngineHeaderLocationConstants HeaderLocation, [In, MarshalAs(UnmanagedType.BStr)] string LeftAlignedStr, [In, MarshalAs(UnmanagedType.BStr)] string CenterAlignedStr, [In, MarshalAs(UnmanagedType.BStr)] string RightAlignedStr);

      [DispId(105)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetSpecialFooter_BorderType([In] AdvRtfEngineFooterLocationConstants FooterLocation, [In, MarshalAs(UnmanagedType.BStr)] string LeftAlignedStr, [In, MarshalAs(UnmanagedType.BStr)] string CenterAlignedStr, [In, MarshalAs(UnmanagedType.BStr)] string RightAlignedStr);

      [DispId(106)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetSpecialHeader_ProductType([In] AdvRtfEngineHeaderLocationConstants HeaderLocation, [In, MarshalAs(UnmanagedType.BStr)] string LeftAlignedStr, [In, MarshalAs(UnmanagedType.BStr)] string CenterAlignedStr, [In, MarshalAs(UnmanagedType.BStr)] string RightAlignedStr);

      /// <summary>
      /// SetSectionFormatS and GetSectionFormat exchange AdvRTFEngineSectionProperties by In/Out
      /// reference; the getter returns its data only through that record.
      /// </summary>
      [DispId(108)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetSectionFormatS([In, Out, ComAliasName("RTFENGINECOMLib.AdvRTFEngineSectionProperties")] ref AdvRTFEngineSectionProperties SectionProperties);

      [DispId(109)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object GetSectionFormat([In, Out, ComAliasName("RTFENGINECOMLib.AdvRTFEngineSectionProperties")] ref AdvRTFEngineSectionProperties SectionProperties);

      [DispId(110)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetDocumentWithFacingPages();

      /// <summary>
      /// EndBookmark also takes a name, so pass the same string to both. WriteBookmarkOnline takes
      /// the name and the text together in one call.
      /// </summary>
      [DispId(112)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object StartBookmark([In, MarshalAs(UnmanagedType.BStr)] string BookMarkName);

      [DispId(113)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object EndBookmark([In, MarshalAs(UnmanagedType.BStr)] string BookMarkName);

      [DispId(114)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteBookmarkOnline([In, MarshalAs(UnmanagedType.BStr)] string BookMarkName, [In, MarshalAs(UnmanagedType.BStr)] string Text);

      /// <summary>
      /// NotePosition defaults to NotePosition_Default, which differs from the NotePosition_Bottom
      /// defaults used by SetDocumentNotesPositions.
      /// </summary>
      [DispId(115)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteFootnote([In, MarshalAs(UnmanagedType.BStr)] string TextNote, [In] AdvRtfEngineNotePositionConstants NotePosition = AdvRtfEngineNotePositionConstants.NotePosition_Default);

      [DispId(116)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteEndnote([In, MarshalAs(UnmanagedType.BStr)] string TextNote, [In] AdvRtfEngineNotePositionConstants NotePosition = AdvRtfEngineNotePositionConstants.NotePosition_Default);

      /// <summary>
      /// FieldType selects the field. AdditionalInfo and InitialInfo default to empty strings.
      /// </summary>
      [DispId(117)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteField([In] AdvRtfEngineFieldTypeConstants FieldType, [In, MarshalAs(UnmanagedType.BStr)] string AdditionalInfo = "", [In, MarshalAs(UnmanagedType.BStr)] string InitialInfo = "");

      /// <summary>
      /// Takes only the text and returns the engine's measurement as a double.
      /// </summary>
      [DispId(118)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      double GetTextWidth([In, MarshalAs(UnmanagedType.BStr)] string Text);

      /// <summary>
      /// Prefix and Suffix default to empty and HasTotalNumberOfPages to true, so
      /// WriteFormattedPageNumber() sends ("", "", true).
      /// </summary>
      [DispId(119)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteFormattedPageNumber([In, MarshalAs(UnmanagedType.BStr)] string Prefix = "", [In, MarshalAs(UnmanagedType.BStr)] string Suffix = "", [In] bool HasTotalNumberOfPages = true);

      /// <summary>
      /// Starts a table addressed by row and column. Cells are then chosen with SelectCellInTable
      /// or filled with WriteTableCell and WriteTableRange, and EndTableDirectAccess closes the
      /// table. Rows and Columns are shorts. Widths is a SAFEARRAY of doubles whose length the
      /// interface does not tie to Columns, and NumericData has no default here, unlike in
      /// StartTable.
      /// </summary>
      [DispId(124)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object StartTableDirectAccess([In] short Rows, [In] short Columns, [In] AdvRtfEngineWidthConstants WidthType, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] double[] Widths, [In] bool NumericData);

      [DispId(125)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetTableTitleRow([In] short RowIndex, [In] bool Title = true);

      /// <summary>
      /// The range order is StartRow, StartColumn, EndRow, EndColumn, not start and end per axis.
      /// The same order is used by SetTableRangeShading, WriteTableRange and SetTableRangeStyleD/S.
      /// </summary>
      [DispId(126)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetTableMergedCells([In] short StartRow, [In] short StartColumn, [In] short EndRow, [In] short EndColumn);

      /// <summary>
      /// Selection is undone by the parameterless UnselectCellInTable declared later.
      /// </summary>
      [DispId(127)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SelectCellInTable([In] short Row, [In] short Column);

      [DispId(128)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetTableExplodeCells([In] short Row, [In] short Column);

      /// <summary>
      /// DownToUp defaults to true, so a plain call writes the content with that direction.
      /// </summary>
      [DispId(129)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteTableCellVertical([In] short Row, [In] short Column, [In, MarshalAs(UnmanagedType.BStr)] string CellContent, [In] bool DownToUp = true);

      /// <summary>
      /// BorderStyle defaults to single, Borders to all, AlignStyle to left, VertTextAlign to top
      /// and Inclusive to false. CharFormat is a plain int defaulting to -1, so any integer passes
      /// unchecked.
      /// </summary>
      [DispId(130)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetTableCellStyleD([In] short Row, [In] short Column, [In] AdvRtfEngineBorderStyleConstants BorderStyle = AdvRtfEngineBorderStyleConstants.BorderStyle_Single, [In] AdvRtfEngineBorderTypeConstants Borders = AdvRtfEngineBorderTypeConstants.BorderType_All, [In] AdvRtfEngineAlignTypeConstants AlignStyle = AdvRtfEngineAlignTypeConstants.AlignType_Left, [In] int CharFormat = -1, [In] AdvRtfEngineCellVertTextAlignConstants VertTextAlign = AdvRtfEngineCellVertTextAlignConstants.CellVertTextAlign_TopAligned, [In] bool Inclusive = false);

      /// <summary>
      /// Back and Front have no DefaultParameterValue, so when left out they are sent as 0.
      /// ShadingPercent defaults to 0.
      /// </summary>
      [DispId(131)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetTableCellShading([In] short Row, [In] short Column, [In, Optional, DefaultParameterValue(AdvRtfEngineTextureTypeConstants.TextureType_None)] AdvRtfEngineTextureTypeConstants Texture, [In, Optional, ComAliasName("stdole.OLE_COLOR")] uint Back, [In, Optional, ComAliasName("stdole.OLE_COLOR")] uint Front, [In] short ShadingPercent = 0);

      /// <summary>
      /// The same shading parameters as SetTableCellShading, applied over a range given in the row,
      /// column, row, column order.
      /// </summary>
      [DispId(132)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetTableRangeShading([In] short StartRow, [In] short StartColumn, [In] short EndRow, [In] short EndColumn, [In, Optional, DefaultParameterValue(AdvRtfEngineTextureTypeConstants.TextureType_None)] AdvRtfEngineTextureTypeConstants Texture, [In, Optional, ComAliasName("stdole.OLE_COLOR")] uint Back, [In, Optional, ComAliasName("stdole.OLE_COLOR")] uint Front, [In] short ShadingPercent = 0);

      [DispId(133)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteTableCell([In] short Row, [In] short Column, [In, MarshalAs(UnmanagedType.BStr)] string Text);

      /// <summary>
      /// All cells of the range take their text from the single CellsText string.
      /// </summary>
      [DispId(134)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteTableRange([In] short StartRow, [In] short StartColumn, [In] short EndRow, [In] short EndColumn, [In, MarshalAs(UnmanagedType.BStr)] string CellsText);

      /// <summary>
      /// Only ColumnCount is required. Sizes and Spaces are optional SAFEARRAYs of doubles that go
      /// out as null when left out, unlike WriteColumnsFormat, where both are required.
      /// </summary>
      [DispId(137)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetSectionColumnsFormat([In] short ColumnCount, [In, Optional, DefaultParameterValue(false)] bool VerticalLine, [In, Optional, DefaultParameterValue(1.25)] double DefaultColumnSpace, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] double[] Sizes, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] double[] Spaces);

      /// <summary>
      /// HeaderPosition and FooterPosition default to the single-precision value nearest 1.27
      /// widened to double, so an equality test against the double literal 1.27 is false.
      /// HasTitlePage and Landscape default to true here, while Landscape defaults to false in
      /// SetDocumentFormatD and SetDocumentFormatDD.
      /// </summary>
      [DispId(138)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetSectionFormatD([In] AdvRtfEngineSectionBreakTypeConstants SectBreak = AdvRtfEngineSectionBreakTypeConstants.SectionBreak_None, [In] double HeaderPosition = 1.2699999809265137, [In] double FooterPosition = 1.2699999809265137, [In] AdvRtfEnginePageNumberFormatConstants PageNoFormat = AdvRtfEnginePageNumberFormatConstants.PageNumberFormat_Decimal, [In] short StartPageNumber = 1, [In] bool ContinousNumbering = true, [In] bool HasTitlePage = true, [In] bool Landscape = true);

      /// <summary>
      /// Both records are In/Out, so the engine may write back into the caller's paper and margin
      /// variables.
      /// </summary>
      [DispId(139)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetPaperS([In, Out, ComAliasName("RTFENGINECOMLib.AdvRTFEnginePaperInfo")] ref AdvRTFEnginePaperInfo PaperInfo, [In, Out, ComAliasName("RTFENGINECOMLib.AdvRTFEngineMarginInfo")] ref AdvRTFEngineMarginInfo MarginInfo);

      /// <summary>
      /// PaperSize defaults to PaperSize_A4, and PaperWidth and PaperHeight to 0. MarginInfo is an
      /// optional ref record, so the caller may leave it out and then supplies no margins of its
      /// own.
      /// </summary>
      [DispId(140)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetPaperD([In, Optional, DefaultParameterValue(AdvRtfEnginePaperSizeConstants.PaperSize_A4)] AdvRtfEnginePaperSizeConstants PaperSize, [In, Out, Optional, ComAliasName("RTFENGINECOMLib.AdvRTFEngineMarginInfo")] ref AdvRTFEngineMarginInfo MarginInfo, [In] double PaperWidth = 0, [In] double PaperHeight = 0);

      [DispId(141)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetDocumentInLandscapeFormat();

      /// <summary>
      /// StartPageNumber defaults to 1.
      /// </summary>
      [DispId(142)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetDocumentStartPageNumber([In] short StartPageNumber = 1);

      /// <summary>
      /// GetDocumentDefaultLanguage takes the same LanguageIDType selector, so read back with the
      /// type that was used to set the value.
      /// </summary>
      [DispId(143)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetDocumentDefaultLanguage([In] ushort Language, [In] AdvRtfEngineLanguageIDTypeConstants LanguageIDType = AdvRtfEngineLanguageIDTypeConstants.LanguageIDType_Plain);

      [DispId(144)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      ushort GetDocumentDefaultLanguage([In] AdvRtfEngineLanguageIDTypeConstants LanguageIDType = AdvRtfEngineLanguageIDTypeConstants.LanguageIDType_Plain);

      /// <summary>
      /// Parameterless, like its paragraph counterpart, so it can only switch the setting on;
      /// GetDocumentWidowOrphanControl reads it back.
      /// </summary>
      [DispId(145)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetDocumentWidowOrphanControl();

      [DispId(146)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      bool GetDocumentWidowOrphanControl();

      /// <summary>
      /// Both positions default to NotePosition_Bottom. GetDocumentFootnotesPosition and
      /// GetDocumentEndnotesPosition read them back separately.
      /// </summary>
      [DispId(147)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetDocumentNotesPositions([In] AdvRtfEngineNotePositionConstants FootnotesPosition = AdvRtfEngineNotePositionConstants.NotePosition_Bottom, [In] AdvRtfEngineNotePositionConstants EndnotesPosition = AdvRtfEngineNotePositionConstants.NotePosition_Bottom);

      [DispId(148)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      AdvRtfEngineNotePositionConstants GetDocumentFootnotesPosition();

      [DispId(149)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      AdvRtfEngineNotePositionConstants GetDocumentEndnotesPosition();

      /// <summary>
      /// The 0.75 default matches HyphenationHotZone in SetDocumentFormatD and SetDocumentFormatDD,
      /// and GetDocumentHyphenationHotZone returns the stored double.
      /// </summary>
      [DispId(150)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetDocumentHyphenationHotZone([In] double HyphenationHotZone = 0.75);

      [DispId(151)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      double GetDocumentHyphenationHotZone();

      /// <summary>
      /// The three alignment and surround flags default to true here but to false in
      /// SetDocumentFormatD and SetDocumentFormatDD. Color, with no DefaultParameterValue, is sent
      /// as 0 when left out.
      /// </summary>
      [DispId(152)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetDocumentBordersD([In, Optional, DefaultParameterValue(AdvRtfEngineBorderTypeConstants.BorderType_All)] AdvRtfEngineBorderTypeConstants Type, [In, Optional, DefaultParameterValue(true)] bool AlignPageAndPrgraphBrdrs, [In, Optional, DefaultParameterValue(true)] bool PageBorderSurroundHeader, [In, Optional, DefaultParameterValue(true)] bool PageBorderSurroundFooter, [In, Optional, DefaultParameterValue(AdvRtfEngineBorderStyleConstants.BorderStyle_Single)] AdvRtfEngineBorderStyleConstants Style, [In, Optional, DefaultParameterValue(AdvRtfEngineBorderWidthConstants.BorderWidth_050PT)] AdvRtfEngineBorderWidthConstants Width, [In, Optional, ComAliasName("stdole.OLE_COLOR")] uint Color);

      /// <summary>
      /// Takes the border as an In/Out record; the three flags default to true, as in
      /// SetDocumentBordersD.
      /// </summary>
      [DispId(153)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetDocumentBordersS([In, Out, ComAliasName("RTFENGINECOMLib.AdvRTFEngineBorderInfo")] ref AdvRTFEngineBorderInfo BorderInfo, [In] bool AlignPageAndPrgraphBrdrs = true, [In] bool PageBorderSurroundHeader = true, [In] bool PageBorderSurroundFooter = true);

      [DispId(154)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetDocumentFormatS([In, Out, ComAliasName("RTFENGINECOMLib.AdvRTFEngineDocumentProperties")] ref AdvRTFEngineDocumentProperties DocumentProperties);

      /// <summary>
      /// PaperInfo and MarginInfo are required In/Out records. Everything after them is optional
      /// and ends with an optional BorderInfo record. The language defaults 1033, 2052 and 1081
      /// match OpenDocument.
      /// </summary>
      [DispId(155)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetDocumentFormatD([In, Out, ComAliasName("RTFENGINECOMLib.AdvRTFEnginePaperInfo")] ref AdvRTFEnginePaperInfo PaperInfo, [In, Out, ComAliasName("RTFENGINECOMLib.AdvRTFEngineMarginInfo")] ref AdvRTFEngineMarginInfo MarginInfo, [In, Optional, DefaultParameterValue((short) 1)] short StartPageNumber, [In, Optional, DefaultParameterValue(false)] bool FacingPages, [In, Optional, DefaultParameterValue(false)] bool Landscape, [In, Optional, DefaultParameterValue(1.25)] double DefaultTabSpacing, [In, Optional, DefaultParameterValue((ushort) 1033)] ushort Language, [In, Optional, DefaultParameterValue((ushort) 2052)] ushort LanguageEA, [In, Optional, DefaultParameterValue((ushort) 1081)] ushort LanguageSAME, [In, Optional, DefaultParameterValue(AdvRtfEngineLanguageIDTypeConstants.LanguageIDType_Plain)] AdvRtfEngineLanguageIDTypeConstants LanguageIDType, [In, Optional, DefaultParameterValue(true)] bool EnableWidowOrphanControl, [In, Optional, DefaultParameterValue(AdvRtfEngineNotePositionConstants.NotePosition_Bottom)] AdvRtfEngineNotePositionConstants FootnotesPosition, [In, Optional, DefaultParameterValue(AdvRtfEngineNotePositionConstants.NotePosition_Bottom)] AdvRtfEngineNotePositionConstants EndnotePositions, [In, Optional, DefaultParameterValue(0.75)] double HyphenationHotZone, [In, Optional, DefaultParameterValue(false)] bool AlignPageAndParagraphBorders, [In, Optional, DefaultParameterValue(false)] bool PageBorderSurroundHeader, [In, Optional, DefaultParameterValue(false)] bool PageBorderSurroundFooter, [In, Out, Optional, ComAliasName("RTFENGINECOMLib.AdvRTFEngineBorderInfo")] ref AdvRTFEngineBorderInfo BorderInfo);

      /// <summary>
      /// TableFollow defaults to false, and WriteSectionJump below defaults to
      /// SectionJump_PageJump.
      /// </summary>
      [DispId(156)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteSectionColumnJump([In] bool TableFollow = false);

      [DispId(157)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteSectionJump([In] AdvRtfEngineSectionJumpConstants Type = AdvRtfEngineSectionJumpConstants.SectionJump_PageJump);

      /// <summary>
      /// Three table-of-contents writers share IncludePageNumber (default true) and BookmarkRange
      /// (default empty). This one takes a LevelDepth, WriteTOCSLF takes one style with its level,
      /// and WriteTOCLC takes lists of levels and styles.
      /// </summary>
      [DispId(158)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteTOCLD([In] short LevelDepth, [In] bool IncludePageNumber = true, [In, MarshalAs(UnmanagedType.BStr)] string BookmarkRange = "");

      [DispId(159)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteTOCSLF([In, MarshalAs(UnmanagedType.BStr)] string StyleLookedFor, [In] short TOCLevel = 1, [In] bool IncludePageNumber = true, [In, MarshalAs(UnmanagedType.BStr)] string BookmarkRange = "");

      /// <summary>
      /// LevelCount travels apart from the two SAFEARRAYs, TOCLevels as shorts and StylesLookedFor
      /// as BSTRs. For two entries, pass LevelCount 2 and two elements in each array.
      /// </summary>
      [DispId(160)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteTOCLC([In] short LevelCount, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I2)] short[] TOCLevels, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] StylesLookedFor, [In] bool IncludePageNumber = true, [In, MarshalAs(UnmanagedType.BStr)] string BookmarkRange = "");

      /// <summary>
      /// Opens the list table, with AddAllDefaultLists defaulting to true. Lists are written with
      /// WriteListToListTableS or WriteListToListTableD, and EndDocumentListTable closes the table.
      /// </summary>
      [DispId(161)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object StartDocumentListTable([In] bool AddAllDefaultLists = true);

      [DispId(162)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteListToListTableS([In, Out, ComAliasName("RTFENGINECOMLib.AdvRTFEngineListProperties")] ref AdvRTFEngineListProperties ListProperties);

      /// <summary>
      /// Every parameter can be left out: ListName becomes empty, NumberOfLevels 1 and
      /// ListNumberingType a null SAFEARRAY of ints, with Suffix defaulting to ".".
      /// </summary>
      [DispId(163)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteListToListTableD([In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string ListName, [In, Optional, DefaultParameterValue((short) 1)] short NumberOfLevels, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] AdvRtfEngineListNumberingConstants[] ListNumberingType, [In] AdvRtfEngineListJustifyConstants Justify = AdvRtfEngineListJustifyConstants.ListJustify_Left, [In] AdvRtfEngineListSeparatorConstants ListSeparator = AdvRtfEngineListSeparatorConstants.ListSeparator_FollowTab, [In] AdvRtfEngineBulletTypeConstants BulletType = AdvRtfEngineBulletTypeConstants.BulletType_None, [In, MarshalAs(UnmanagedType.BStr)] string Suffix = ".");

      [DispId(164)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object EndDocumentListTable();

      /// <summary>
      /// The defaults are margins of 2.5, header and footer margins of 1.25 and a paper width and
      /// height of 0, the same values that open SetDocumentFormatDD.
      /// </summary>
      [DispId(165)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetPaperAndDocumentMargin([In] AdvRtfEnginePaperSizeConstants PaperSize = AdvRtfEnginePaperSizeConstants.PaperSize_A4, [In] double PaperWidth = 0, [In] double PaperHeight = 0, [In] double LeftMargin = 2.5, [In] double RightMargin = 2.5, [In] double TopMargin = 2.5, [In] double BottomMargin = 2.5, [In] double HeaderMargin = 1.25, [In] double FooterMargin = 1.25);

      /// <summary>
      /// Takes the paper and margin values as loose doubles, where SetDocumentFormatD takes
      /// records, followed by the same document settings. Only the trailing BorderInfo stays a
      /// record.
      /// </summary>
      [DispId(166)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetDocumentFormatDD([In, Optional, DefaultParameterValue(AdvRtfEnginePaperSizeConstants.PaperSize_A4)] AdvRtfEnginePaperSizeConstants PaperSize, [In, Optional, DefaultParameterValue(0d)] double PaperWidth, [In, Optional, DefaultParameterValue(0d)] double PaperHeight, [In, Optional, DefaultParameterValue(2.5)] double LeftMargin, [In, Optional, DefaultParameterValue(2.5)] double RightMargin, [In, Optional, DefaultParameterValue(2.5)] double TopMargin, [In, Optional, DefaultParameterValue(2.5)] double BottomMargin, [In, Optional, DefaultParameterValue(1.25)] double HeaderMargin, [In, Optional, DefaultParameterValue(1.25)] double FooterMargin, [In, Optional, DefaultParameterValue((short) 1)] short StartPageNumber, [In, Optional, DefaultParameterValue(false)] bool FacingPages, [In, Optional, DefaultParameterValue(false)] bool Landscape, [In, Optional, DefaultParameterValue(1.25)] double DefaultTabSpacing, [In, Optional, DefaultParameterValue((ushort) 1033)] ushort Language, [In, Optional, DefaultParameterValue((ushort) 2052)] ushort LanguageEA, [In, Optional, DefaultParameterValue((ushort) 1081)] ushort LanguageSAME, [In, Optional, DefaultParameterValue(AdvRtfEngineLanguageIDTypeConstants.LanguageIDType_Plain)] AdvRtfEngineLanguageIDTypeConstants LanguageIDType, [In, Optional, DefaultParameterValue(true)] bool EnableWidowOrphanControl, [In, Optional, DefaultParameterValue(AdvRtfEngineNotePositionConstants.NotePosition_Bottom)] AdvRtfEngineNotePositionConstants FootnotesPosition, [In, Optional, DefaultParameterValue(AdvRtfEngineNotePositionConstants.NotePosition_Bottom)] AdvRtfEngineNotePositionConstants EndnotePositions, [In, Optional, DefaultParameterValue(0.75)] double HyphenationHotZone, [In, Optional, DefaultParameterValue(false)] bool AlignPageAndParagraphBorders, [In, Optional, DefaultParameterValue(false)] bool PageBorderSurroundHeader, [In, Optional, DefaultParameterValue(false)] bool PageBorderSurroundFooter, [In, Out, Optional, ComAliasName("RTFENGINECOMLib.AdvRTFEngineBorderInfo")] ref AdvRTFEngineBorderInfo BorderInfo);

      /// <summary>
      /// DispIds 121 and 122 are declared after 166, and StartDefinitionsTable (172) comes later in
      /// the file. The call order is still StartDefinitionsTable, then rows through
      /// WriteDefinitionsTableRow, then EndDefinitionsTable.
      /// </summary>
      [DispId(121)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteDefinitionsTableRow([In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] RowCells);

      [DispId(122)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object EndDefinitionsTable();

      /// <summary>
      /// ColumnsCount and Contents are required, and WidthType defaults to Width_Proportion. Each
      /// of the four formatting arrays is an optional SAFEARRAY sent as null when left out.
      /// </summary>
      [DispId(169)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteTableOnlineSD([In] short ColumnsCount, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] Contents, [In, Optional, DefaultParameterValue(AdvRtfEngineWidthConstants.Width_Proportion)] AdvRtfEngineWidthConstants WidthType, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] double[] Widths, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] AdvRtfEngineBorderStyleConstants[] BorderStyles, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] AdvRtfEngineBorderTypeConstants[] Borders, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] AdvRtfEngineAlignTypeConstants[] AlignStyle, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] AdvRtfEngineFontAttributesConstants[] FontAttributes);

      /// <summary>
      /// Adds table-wide TableBorderStyles (default BorderStyle_Double) and TableBorders (default
      /// BorderType_All) and a TextureInfo record array to the WriteTableOnlineSD parameters.
      /// </summary>
      [DispId(170)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteTableOnlineD([In] short ColumnsCount, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] Contents, [In, Optional, DefaultParameterValue(AdvRtfEngineWidthConstants.Width_Proportion)] AdvRtfEngineWidthConstants WidthType, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] double[] Widths, [In, Optional, DefaultParameterValue(AdvRtfEngineBorderStyleConstants.BorderStyle_Double)] AdvRtfEngineBorderStyleConstants TableBorderStyles, [In, Optional, DefaultParameterValue(AdvRtfEngineBorderTypeConstants.BorderType_All)] AdvRtfEngineBorderTypeConstants TableBorders, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] AdvRtfEngineBorderStyleConstants[] BorderStyles, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] AdvRtfEngineBorderTypeConstants[] Borders, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] AdvRtfEngineAlignTypeConstants[] AlignStyle, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] AdvRtfEngineFontAttributesConstants[] FontAttributes, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD)] tagAdvRTFEngineTextureInfo[] TextureInfo);

      /// <summary>
      /// Replaces the per-cell enum arrays with one Styles array of strings.
      /// </summary>
      [DispId(171)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteTableOnlineS([In] short ColumnsCount, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] Contents, [In, Optional, DefaultParameterValue(AdvRtfEngineWidthConstants.Width_Proportion)] AdvRtfEngineWidthConstants WidthType, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] double[] Widths, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] Styles);

      /// <summary>
      /// TitleColumnCount travels with three arrays: TitlesWidths, Titles and TitleStyles.
      /// ContentsColCount defaults to 0, and its width and style arrays are optional.
      /// </summary>
      [DispId(172)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object StartDefinitionsTable([In] short TitleColumnCount, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] double[] TitlesWidths, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] Titles, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] TitleStyles, [In, Optional, DefaultParameterValue((short) 0)] short ContentsColCount, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] double[] ContentsWidths, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] ContentsStyles);

      /// <summary>
      /// Opens a row-by-row table. Rows are added through WriteTableLine, WriteTableLineD,
      /// WriteTableLineS and WriteTableTitle, and EndTable closes it. NumericData defaults to true
      /// here but has no default in StartTableDirectAccess.
      /// </summary>
      [DispId(173)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object StartTable([In] short ColumnsCount, [In] AdvRtfEngineWidthConstants WidthType, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] double[] Widths, [In] bool NumericData = true);

      /// <summary>
      /// VirtualSeparator defaults to the C# string backslash, "par" and a space, the RTF paragraph
      /// control word, passed through as raw RTF text. FirstReusedColumn defaults to 2.
      /// </summary>
      [DispId(174)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetTableVirtualColumns([In] short ColumnsDisplayed, [In] short FirstReusedColumn = 2, [In] AdvRtfEngineRowSeparatorConstants RowSeparator = AdvRtfEngineRowSeparatorConstants.RowSeparator_Border, [In, MarshalAs(UnmanagedType.BStr)] string VirtualSeparator = "\\par ");

      [DispId(175)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetTableDataFormatS([In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] Styles);

      /// <summary>
      /// All four arrays are In/Out, so the caller's arrays may hold changed values after the call.
      /// </summary>
      [DispId(176)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetTableDataFormatSD([In, Out, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] AdvRtfEngineBorderStyleConstants[] BorderStyles, [In, Out, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] AdvRtfEngineBorderTypeConstants[] Borders, [In, Out, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] AdvRtfEngineAlignTypeConstants[] AlignStyles, [In, Out, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] AdvRtfEngineFontAttributesConstants[] FontAttributes);

      /// <summary>
      /// Formats one column chosen by ColumnNo. FontAttributes is a plain int defaulting to -1, as
      /// with CharFormat in SetTableCellStyleD.
      /// </summary>
      [DispId(177)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetTableDataFormatD([In] short ColumnNo, [In] AdvRtfEngineBorderStyleConstants BorderStyle = AdvRtfEngineBorderStyleConstants.BorderStyle_Single, [In] AdvRtfEngineBorderTypeConstants Borders = AdvRtfEngineBorderTypeConstants.BorderType_All, [In] AdvRtfEngineAlignTypeConstants AlignStyle = AdvRtfEngineAlignTypeConstants.AlignType_Left, [In] int FontAttributes = -1, [In] bool Inclusive = false);

      [DispId(178)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object EndTable();

      /// <summary>
      /// The six SAFEARRAYs are all positional and required. Null compiles for each, but nothing
      /// here checks that their lengths agree with each other or with the table's column count.
      /// </summary>
      [DispId(179)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteTableLine([In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] Cells, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] AdvRtfEngineBorderStyleConstants[] BorderStyles, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] AdvRtfEngineBorderTypeConstants[] Borders, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] AdvRtfEngineAlignTypeConstants[] AlignStyle, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] AdvRtfEngineFontAttributesConstants[] FontAttributes, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD)] tagAdvRTFEngineTextureInfo[] TextureInfo);

      /// <summary>
      /// TitleColumnsCount travels apart from Titles, StartColumn and EndColumn, with no length
      /// check. Titles is In/Out here but In only in WriteTableTitleS, and RepeatOnNewPage defaults
      /// to true.
      /// </summary>
      [DispId(180)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteTableTitle([In] short TitleColumnsCount, [In, Out, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] Titles, [In, MarshalAs(UnmanagedType.BStr)] string Style, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I2)] short[] StartColumn, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I2)] short[] EndColumn, [In] bool RepeatOnNewPage = true);

      /// <summary>
      /// Both values default to 0, whereas SetParagraphIndentation defaults to -1.
      /// </summary>
      [DispId(181)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetParagraphHanging([In] double HangingIndent = 0, [In] double LeftIndent = 0);

      /// <summary>
      /// ExcludeData defaults to false.
      /// </summary>
      [DispId(182)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetSpecialFooter_FileInfo([In] AdvRtfEngineFooterLocationConstants FooterLocation, [In] bool ExcludeData = false);

      [DispId(183)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object UnselectCellInTable();

      /// <summary>
      /// Closes the table opened by StartTableDirectAccess.
      /// </summary>
      [DispId(184)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object EndTableDirectAccess();

      /// <summary>
      /// Unlike SetSectionColumnsFormat, both Sizes and Spaces are required here, next to an In/Out
      /// section record.
      /// </summary>
      [DispId(185)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteColumnsFormat([In, Out, ComAliasName("RTFENGINECOMLib.AdvRTFEngineSectionProperties")] ref AdvRTFEngineSectionProperties SectionProperties, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] double[] Sizes, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] double[] Spaces);

      /// <summary>
      /// ResetTableColumnBorders acts on one ColumnNo, and ResetTableAllColumnBorders on every
      /// column.
      /// </summary>
      [DispId(187)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object ResetTableColumnBorders([In] short ColumnNo);

      [DispId(188)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object ResetTableAllColumnBorders();

      /// <summary>
      /// The same style parameters and defaults as SetTableCellStyleD, over a range in row, column,
      /// row, column order; SetTableRangeStyleS takes a Styles string instead.
      /// </summary>
      [DispId(189)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetTableRangeStyleD([In] short StartRow, [In] short StartColumn, [In] short EndRow, [In] short EndColumn, [In] AdvRtfEngineBorderStyleConstants BorderStyle = AdvRtfEngineBorderStyleConstants.BorderStyle_Single, [In] AdvRtfEngineBorderTypeConstants Borders = AdvRtfEngineBorderTypeConstants.BorderType_All, [In] AdvRtfEngineAlignTypeConstants AlignStyle = AdvRtfEngineAlignTypeConstants.AlignType_Left, [In] int CharFormat = -1, [In] AdvRtfEngineCellVertTextAlignConstants VertTextAlign = AdvRtfEngineCellVertTextAlignConstants.CellVertTextAlign_TopAligned, [In] bool Inclusive = false);

      [DispId(190)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetTableRangeStyleS([In] short StartRow, [In] short StartColumn, [In] short EndRow, [In] short EndColumn, [In, MarshalAs(UnmanagedType.BStr)] string Styles);

      /// <summary>
      /// ShapePosition is an In/Out record. NumberOfProperties travels apart from the
      /// ShapeProperties record array. WrappingStyle defaults to the member spelled
      /// ShapeWraptingStyle_None, and both text strings default to empty.
      /// </summary>
      [DispId(191)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteShape([In, Out, ComAliasName("RTFENGINECOMLib.AdvRTFEngineShapePosition")] ref AdvRTFEngineShapePosition ShapePosition, [In] short NumberOfProperties, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD)] AdvRTFEngineShapeProperties[] ShapeProperties, [In] AdvRtfEngineShapeWrapingStyleConstants WrappingStyle = AdvRtfEngineShapeWrapingStyleConstants.ShapeWraptingStyle_None, [In, MarshalAs(UnmanagedType.BStr)] string TextInShape = "", [In, MarshalAs(UnmanagedType.BStr)] string TextStyle = "");

      /// <summary>
      /// Takes the same first four parameters as WriteShape but no text; the shape stays open until
      /// EndShape.
      /// </summary>
      [DispId(192)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object StartShape([In, Out, ComAliasName("RTFENGINECOMLib.AdvRTFEngineShapePosition")] ref AdvRTFEngineShapePosition ShapePosition, [In] short NumberOfProperties, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD)] AdvRTFEngineShapeProperties[] ShapeProperties, [In] AdvRtfEngineShapeWrapingStyleConstants WrappingStyle = AdvRtfEngineShapeWrapingStyleConstants.ShapeWraptingStyle_None);

      [DispId(193)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object EndShape();

      /// <summary>
      /// Coordinates are in the order Top, Left, Width, Height, so WriteFrame(1, 2, ...) puts 1 in
      /// Top and 2 in Left. The vertical origin enum type is spelled
      /// AdvRtfEngineShapeVeritcalOriginConstants.
      /// </summary>
      [DispId(194)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteFrame([In] double Top, [In] double Left, [In] double Width, [In] double Height, [In, MarshalAs(UnmanagedType.BStr)] string TextInFrame, [In, MarshalAs(UnmanagedType.BStr)] string TextStyle, [In] AdvRtfEngineShapeWrapingStyleConstants WrappingStyle = AdvRtfEngineShapeWrapingStyleConstants.ShapeWraptingStyle_None, [In] AdvRtfEngineShapeHorizontalOriginConstants HorizontalOrigin = AdvRtfEngineShapeHorizontalOriginConstants.ShapeHorizontalOrigin_FromColumn, [In, ComAliasName("RTFENGINECOMLib.AdvRtfEngineShapeVeritcalOriginConstants")] AdvRtfEngineShapeVeritcalOriginConstants VerticalOrigin = AdvRtfEngineShapeVeritcalOriginConstants.ShapeVerticalOrigin_FromParagraph);

      /// <summary>
      /// Same placement parameters as WriteFrame without text or style; the frame stays open until
      /// EndFrame.
      /// </summary>
      [DispId(195)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object StartFrame([In] double Top, [In] double Left, [In] double Width, [In] double Height, [In] AdvRtfEngineShapeWrapingStyleConstants WrappingStyle = AdvRtfEngineShapeWrapingStyleConstants.ShapeWraptingStyle_None, [In] AdvRtfEngineShapeHorizontalOriginConstants HorizontalOrigin = AdvRtfEngineShapeHorizontalOriginConstants.ShapeHorizontalOrigin_FromColumn, [In, ComAliasName("RTFENGINECOMLib.AdvRtfEngineShapeVeritcalOriginConstants")] AdvRtfEngineShapeVeritcalOriginConstants VerticalOrigin = AdvRtfEngineShapeVeritcalOriginConstants.ShapeVerticalOrigin_FromParagraph);

      [DispId(196)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object EndFrame();

      /// <summary>
      /// AdditionalPropertiesCount defaults to -1, and AdditionalShapeProperties is a single ref
      /// record, not an array. piPicScaleX and piPicScaleY are In/Out ints defaulting to 0, so the
      /// engine may write values back into them. dRotationAngleDegrees comes last with a plain
      /// default of 0.
      /// </summary>
      [DispId(197)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteImageInPictureFrame([In, Out, ComAliasName("RTFENGINECOMLib.AdvRTFEngineShapePosition")] ref AdvRTFEngineShapePosition ShapePosition, [In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string ImageFileName, [In, Optional, DefaultParameterValue(AdvRtfEngineImageFormatConstants.ImageFormat_BMP)] AdvRtfEngineImageFormatConstants ImageFormat, [In, Optional, DefaultParameterValue(AdvRtfEngineShapeWrapingStyleConstants.ShapeWraptingStyle_None)] AdvRtfEngineShapeWrapingStyleConstants WrappingStyle, [In, Optional, DefaultParameterValue((short) -1)] short AdditionalPropertiesCount, [In, Out, Optional, ComAliasName("RTFENGINECOMLib.AdvRTFEngineShapeProperties")] ref AdvRTFEngineShapeProperties AdditionalShapeProperties, [In, Out, Optional, DefaultParameterValue(0)] ref int piPicScaleX, [In, Out, Optional, DefaultParameterValue(0)] ref int piPicScaleY, [In] double dRotationAngleDegrees = 0);

      /// <summary>
      /// Same position, wrapping and additional-property parameters as WriteImageInPictureFrame but
      /// no image; the frame stays open until EndPictureFrame.
      /// </summary>
      [DispId(198)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object StartPictureFrame([In, Out, ComAliasName("RTFENGINECOMLib.AdvRTFEngineShapePosition")] ref AdvRTFEngineShapePosition ShapePosition, [In, Optional, DefaultParameterValue(AdvRtfEngineShapeWrapingStyleConstants.ShapeWraptingStyle_None)] AdvRtfEngineShapeWrapingStyleConstants WrappingStyle, [In, Optional, DefaultParameterValue((short) -1)] short AdditionalPropertiesCount, [In, Out, Optional, ComAliasName("RTFENGINECOMLib.AdvRTFEngineShapeProperties")] ref AdvRTFEngineShapeProperties AdditionalShapeProperties);

      [DispId(199)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object EndPictureFrame();

      /// <summary>
      /// ImageFormat defaults to ImageFormat_BMP.
      /// </summary>
      [DispId(200)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WritePageBackground([In, MarshalAs(UnmanagedType.BStr)] string ImageFileName, [In] AdvRtfEngineImageFormatConstants ImageFormat = AdvRtfEngineImageFormatConstants.ImageFormat_BMP);

      /// <summary>
      /// Only Name is required; the other five strings default to empty.
      /// </summary>
      [DispId(201)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetCompanyInfo([In, MarshalAs(UnmanagedType.BStr)] string Name, [In, MarshalAs(UnmanagedType.BStr)] string Address = "", [In, MarshalAs(UnmanagedType.BStr)] string Phone = "", [In, MarshalAs(UnmanagedType.BStr)] string Fax = "", [In, MarshalAs(UnmanagedType.BStr)] string EMail = "", [In, MarshalAs(UnmanagedType.BStr)] string URL = "");

      /// <summary>
      /// FileName is an In/Out BSTR, so pass a variable, which afterwards holds whatever string the
      /// engine wrote back. ImageFormat defaults to ImageFormat_BMP.
      /// </summary>
      [DispId(202)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetCompanyLogo([In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string FileName, [In] AdvRtfEngineImageFormatConstants ImageFormat = AdvRtfEngineImageFormatConstants.ImageFormat_BMP);

      [DispId(203)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetCurrentTitle([In, MarshalAs(UnmanagedType.BStr)] string Title);

      /// <summary>
      /// ReferencesCount defaults to 0, and ReferencesSize and References are optional parallel
      /// arrays, doubles and strings, sent as null when left out.
      /// </summary>
      [DispId(204)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetStudyInfo([In, MarshalAs(UnmanagedType.BStr)] string Name, [In, Optional, DefaultParameterValue((short) 0)] short ReferencesCount, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] double[] ReferencesSize, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] References);

      [DispId(205)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetHeaderPageNoBreak([In] bool NoBreak = true);

      /// <summary>
      /// WriteHeaderPage1 takes nothing and WriteHeaderPage2 takes an int of parts. WriteHeaderPage
      /// takes a short count with an array of AdvRtfEngineHeaderPagePartsConstants whose length
      /// nothing here checks against it.
      /// </summary>
      [DispId(206)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteHeaderPage1();

      [DispId(207)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteHeaderPage2([In] int Parts);

      [DispId(208)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteHeaderPage([In] short PartsAndJumpsCount, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] AdvRtfEngineHeaderPagePartsConstants[] PartsAndJumps);

      /// <summary>
      /// GetCurrentColumn and GetCurrentSection return the engine's current position as shorts.
      /// </summary>
      [DispId(209)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      short GetCurrentColumn();

      [DispId(210)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      short GetCurrentSection();

      /// <summary>
      /// The date and time go as a BSTR; no format is fixed by the interface.
      /// </summary>
      [DispId(211)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetDocumentDateTime([In, MarshalAs(UnmanagedType.BStr)] string DateTime);

      /// <summary>
      /// The WriteHeaderPage_ parts take no arguments, so whatever they write comes from the
      /// engine's stored state. The members here that hand it such values are SetStudyInfo,
      /// SetCompanyInfo, SetCurrentTitle, SetDocumentDateTime, SetRevisionsInfo and SetRemarksInfo.
      /// </summary>
      [DispId(212)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteHeaderPage_StudyInfo();

      [DispId(213)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteHeaderPage_CompanyInfo();

      [DispId(214)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteHeaderPage_Title();

      [DispId(215)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteHeaderPage_DateTime();

      [DispId(216)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteHeaderPage_Revisions();

      /// <summary>
      /// ColumnsCount and RowsCount default to 0, and the titles and widths arrays are optional,
      /// sent as null when left out.
      /// </summary>
      [DispId(218)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetRevisionsInfo([In, Optional, DefaultParameterValue((short) 0)] short ColumnsCount, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] ColumnsTitles, [In, Optional, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] double[] RevisionsWidth, [In] short RowsCount = 0);

      /// <summary>
      /// ListIndex defaults to -1, and the indents default to 0. SetParagraphListN below chooses
      /// the list by name instead of by index.
      /// </summary>
      [DispId(219)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetParagraphListI([In] short ListIndex = -1, [In] double HangingIndent = 0, [In] double LeftIndent = 0, [In] AdvRtfEngineListLevelConstants OutlineLevel = AdvRtfEngineListLevelConstants.ListLevel_Level1);

      [DispId(220)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetParagraphListN([In, MarshalAs(UnmanagedType.BStr)] string ListName, [In] double HangingIndent = 0, [In] double LeftIndent = 0, [In] AdvRtfEngineListLevelConstants OutlineLevel = AdvRtfEngineListLevelConstants.ListLevel_Level1);

      [DispId(222)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetTableCellStyleS([In] short Row, [In] short Column, [In, MarshalAs(UnmanagedType.BStr)] string Styles);

      /// <summary>
      /// UserBMP defaults to the one-character string "0", not to an empty string.
      /// </summary>
      [DispId(223)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetSpecialHeader_ProductTypeTable([In] AdvRtfEngineHeaderLocationConstants HeaderLocation, [In, MarshalAs(UnmanagedType.BStr)] string LeftDocumentTitle, [In, MarshalAs(UnmanagedType.BStr)] string CenterDocumentTitle, [In, MarshalAs(UnmanagedType.BStr)] string RightDocumentTitle, [In, MarshalAs(UnmanagedType.BStr)] string UserBMP = "0");

      /// <summary>
      /// RemarksRowCount defaults to 1.
      /// </summary>
      [DispId(224)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetRemarksInfo([In] short RemarksRowCount = 1);

      /// <summary>
      /// BorderStyle and Borders are required. Back and Front are sent as 0 when left out, and
      /// ShadingPercent defaults to 0.
      /// </summary>
      [DispId(225)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetTableNextLineFormat([In] AdvRtfEngineBorderStyleConstants BorderStyle, [In] AdvRtfEngineBorderTypeConstants Borders, [In, Optional, DefaultParameterValue(AdvRtfEngineTextureTypeConstants.TextureType_None)] AdvRtfEngineTextureTypeConstants Texture, [In, Optional, ComAliasName("stdole.OLE_COLOR")] uint Back, [In, Optional, ComAliasName("stdole.OLE_COLOR")] uint Front, [In] short ShadingPercent = 0);

      /// <summary>
      /// SubstType selects the kind of substitution; Value is the double matched and SubstValue the
      /// text used.
      /// </summary>
      [DispId(226)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetTableNumericSubst([In] AdvRtfEngineSubstitutionTypeConstants SubstType, [In] double Value, [In, MarshalAs(UnmanagedType.BStr)] string SubstValue);

      /// <summary>
      /// ColumnsCount travels with two parallel arrays, Columns as shorts and Formats as ints, with
      /// no length check. SetTableNumericFormatI sets one column instead.
      /// </summary>
      [DispId(227)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetTableNumericFormat([In] short ColumnsCount, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I2)] short[] Columns, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] int[] Formats);

      [DispId(229)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetTableNumericFormatI([In] short ColumnIndex, [In] int NumericFormat);

      /// <summary>
      /// Same six-array shape as WriteTableLine, but Cells holds doubles rather than strings.
      /// </summary>
      [DispId(230)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteTableLineD([In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] double[] Cells, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] AdvRtfEngineBorderStyleConstants[] BorderStyles, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] AdvRtfEngineBorderTypeConstants[] Borders, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] AdvRtfEngineAlignTypeConstants[] AlignStyle, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] AdvRtfEngineFontAttributesConstants[] FontAttributes, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD)] tagAdvRTFEngineTextureInfo[] TextureInfo);

      [DispId(231)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteHeaderPage_Remarks();

      /// <summary>
      /// Space defaults to the single-precision value nearest 0.03 widened to double, the same
      /// default SetTableLeftEdgePosition uses; GetSpaceBetweenTableCells returns the stored
      /// double.
      /// </summary>
      [DispId(232)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetSpaceBetweenTableCells([In] double Space = 0.029999999329447746);

      [DispId(233)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      double GetSpaceBetweenTableCells();

      /// <summary>
      /// A shorter OpenDocument with no Mode and no table seeding. Its defaults are plain C#
      /// defaults with the same language values.
      /// </summary>
      [DispId(234)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object OpenDocumentS([In, MarshalAs(UnmanagedType.BStr)] string PathFile, [In] ushort Language = 1033, [In] ushort LanguageEA = 2052, [In] ushort LanguageSAME = 1081, [In] AdvRtfEngineLanguageIDTypeConstants LanguageIDType = AdvRtfEngineLanguageIDTypeConstants.LanguageIDType_Plain, [In] bool CreateDefaultRTFHeader = true);

      /// <summary>
      /// ResetSectionProperties defaults to false.
      /// </summary>
      [DispId(235)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object StartNewSection([In] bool ResetSectionProperties = false);

      /// <summary>
      /// The parameter is named Space, like the one in SetSpaceBetweenTableCells, and shares its
      /// default; GetTableLeftEdgePosition returns the stored double.
      /// </summary>
      [DispId(236)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object SetTableLeftEdgePosition([In] double Space = 0.029999999329447746);

      [DispId(237)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      double GetTableLeftEdgePosition();

      /// <summary>
      /// Opens the file table. Entries come from WriteFileInFileTable, and EndFileTable closes the
      /// table.
      /// </summary>
      [DispId(239)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object StartFileTable();

      /// <summary>
      /// SubdocName defaults to empty. InsertSubdocument takes a name of the same kind.
      /// </summary>
      [DispId(240)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object WriteFileInFileTable([In] AdvRtfEngineFileSystemConstants FSTypes, [In, MarshalAs(UnmanagedType.BStr)] string FilePath, [In, MarshalAs(UnmanagedType.BStr)] string SubdocName = "");

      [DispId(241)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object EndFileTable();

      [DispId(242)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      object InsertSubdocument([In, MarshalAs(UnmanagedType.BStr)] string SubdocName);

      /// <summary>
      /// Returns the engine's document path, converted from a BSTR to a string.
      /// </summary>
      [DispId(244)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.BStr)]
      string GetDocumentPath();

      [DispId(245)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      double GetMaximalAvailableWidth();

      /// <summary>
      /// Returns void, so a failing HRESULT is the only outcome visible to the caller. ExtraText,
      /// SubscriptText and SuperscriptText default to empty.
      /// </summary>
      [DispId(246)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      void WriteSymbolText([In, MarshalAs(UnmanagedType.BStr)] string Symbol, [In, MarshalAs(UnmanagedType.BStr)] string ExtraText = "", [In, MarshalAs(UnmanagedType.BStr)] string SubscriptText = "", [In, MarshalAs(UnmanagedType.BStr)] string SuperscriptText = "");

      /// <summary>
      /// Same parameters as WriteText, but returns void instead of a VARIANT.
      /// </summary>
      [DispId(247)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      void WriteTextS([In, MarshalAs(UnmanagedType.BStr)] string Text, [In, MarshalAs(UnmanagedType.BStr)] string Style = "", [In] bool ReplaceFieldCodes = false);

      /// <summary>
      /// Same parameters as WriteTableLine, but returns void.
      /// </summary>
      [DispId(248)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      void WriteTableLineS([In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] Cells, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] AdvRtfEngineBorderStyleConstants[] BorderStyles, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] AdvRtfEngineBorderTypeConstants[] Borders, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] AdvRtfEngineAlignTypeConstants[] AlignStyle, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] AdvRtfEngineFontAttributesConstants[] FontAttributes, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD)] tagAdvRTFEngineTextureInfo[] TextureInfo);

      /// <summary>
      /// Same as WriteTableTitle, except that Titles is In only, so the caller's array is not
      /// updated, and the method returns void.
      /// </summary>
      [DispId(249)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      void WriteTableTitleS([In] short TitleColumnsCount, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] Titles, [In, MarshalAs(UnmanagedType.BStr)] string Style, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I2)] short[] StartColumn, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I2)] short[] EndColumn, [In] bool RepeatOnNewPage = true);
   }
}
