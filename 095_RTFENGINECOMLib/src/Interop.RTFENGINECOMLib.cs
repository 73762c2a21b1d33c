#pragma warning disable 1591

namespace RTFENGINECOMLib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Single-choice values 1 to 4. A field of this type that was never set holds 0, which matches
    /// no member, so an explicit choice is needed before the value is passed on.
    /// </summary>
    [Guid("CCB77778-6042-45F4-BA70-A2E2ABD3EE75")]
    public enum AdvRtfEngineAccessModeConstants
    {
        AccessMode_Overwrite = 1,
        AccessMode_CreateSafe = 2,
        AccessMode_Append = 3,
        AccessMode_AppendOrCreate = 4,
    }

    /// <summary>
    /// Single-choice values 1 to 4, with no member at 0, so default(AdvRtfEngineAlignTypeConstants)
    /// is an unnamed value.
    /// </summary>
    [Guid("94BEFAC4-FFA9-47F5-A8C0-CCF97154E36C")]
    public enum AdvRtfEngineAlignTypeConstants
    {
        AlignType_Left = 1,
        AlignType_Right = 2,
        AlignType_Center = 3,
        AlignType_Justify = 4,
    }

    /// <summary>
    /// The values are 1, 2 and 4, distinct bits, but nothing in this code ORs them. Each member is
    /// passed on as its own number.
    /// </summary>
    [Guid("362F8DFA-F41D-4F1A-992D-4434136AF562")]
    public enum AdvRtfEngineBitmapInfoConstants
    {
        BitmapInfo_WBMBitsPixel = 1,
        BitmapInfo_WBMPlanes = 2,
        BitmapInfo_WBMWidthBytes = 4,
    }

    /// <summary>
    /// Values 0 to 4 are contiguous, and None is 0, so an unset field already means None.
    /// </summary>
    [Guid("0C2135A9-25C1-430D-8728-7C0072A587F9")]
    public enum AdvRtfEngineBorderDestinationConstants
    {
        BorderDestination_None = 0,
        BorderDestination_Paragraph = 1,
        BorderDestination_Cell = 2,
        BorderDestination_Table = 3,
        BorderDestination_Page = 4,
    }

    /// <summary>
    /// Values run from 0 to 25 except that 2 is absent, so casting 2 to this type yields an unnamed
    /// value and Enum.IsDefined returns false for it.
    /// </summary>
    [Guid("1D2B86E7-7573-4873-878B-6503773D1E3A")]
    public enum AdvRtfEngineBorderStyleConstants
    {
        BorderStyle_None = 0,
        BorderStyle_Single = 1,
        BorderStyle_Shadowed = 3,
        BorderStyle_Double = 4,
        BorderStyle_Dot = 5,
        BorderStyle_Dashed = 6,
        BorderStyle_Hairline = 7,
        BorderStyle_DashSmall = 8,
        BorderStyle_DotDash = 9,
        BorderStyle_DotDotDash = 10,
        BorderStyle_Triple = 11,
        BorderStyle_DoubleThkThnS = 12,
        BorderStyle_DoubleThnThkS = 13,
        BorderStyle_TripleThnThkThnS = 14,
        BorderStyle_DoubleThkThnM = 15,
        BorderStyle_DoubleThnThkM = 16,
        BorderStyle_TripleThnThkThnM = 17,
        BorderStyle_DoubleThkThnL = 18,
        BorderStyle_DoubleThnThkL = 19,
        BorderStyle_TripleThnThkThnL = 20,
        BorderStyle_Wavy = 21,
        BorderStyle_DoubleWavy = 22,
        BorderStyle_Striped = 23,
        BorderStyle_Emboss3D = 24,
        BorderStyle_Engrave = 25,
    }

    /// <summary>
    /// A bit set: each side is its own power of two, so sides combine with OR, for example Left |
    /// Top = 1 | 4 = 5.
    /// </summary>
    [Guid("B78A8D1B-FDA4-4EA8-B912-288B88F715C0")]
    public enum AdvRtfEngineBorderTypeConstants
    {
        BorderType_None = 0,
        BorderType_Left = 1,
        BorderType_Right = 2,
        BorderType_Top = 4,
        BorderType_Bottom = 8,
        BorderType_Horizontal = 16,
        BorderType_Vertical = 32,
        BorderType_Group = 64,
        /// <summary>
        /// All is -1, every bit set in two's complement, so it contains every side above, and (All
        /// &amp; Bottom) != 0 holds. Testing for All by equality catches only -1 itself, not an OR
        /// of the seven sides, which is 127.
        /// </summary>
        BorderType_All = -1,
    }

    /// <summary>
    /// The values are ordinal steps 0 to 10, not point sizes. The point width appears only in the
    /// member name, so arithmetic on the number does not scale the width.
    /// </summary>
    [Guid("415F0581-6B95-4ABE-BF0E-8471B6059808")]
    public enum AdvRtfEngineBorderWidthConstants
    {
        BorderWidth_None = 0,
        BorderWidth_025PT = 1,
        BorderWidth_050PT = 2,
        BorderWidth_075PT = 3,
        BorderWidth_100PT = 4,
        BorderWidth_150PT = 5,
        BorderWidth_200PT = 6,
        BorderWidth_225PT = 7,
        BorderWidth_300PT = 8,
        BorderWidth_450PT = 9,
        BorderWidth_600PT = 10,
    }

    /// <summary>
    /// Apart from None at 0, every member is negative and the values are not sequential. Pass them
    /// only as the named members, and do no arithmetic or ordering on them.
    /// </summary>
    [Guid("F0DF7D99-DECC-46F5-BE7D-6E36E8221A55")]
    public enum AdvRtfEngineBulletTypeConstants
    {
        BulletType_None = 0,
        BulletType_Bullet = -3913,
        BulletType_Diamond = -3928,
        BulletType_SmallSquare = -3929,
        BulletType_BigSquare = -3983,
        BulletType_Clubs = -3978,
        BulletType_Arrow = -3880,
        BulletType_DoubleArrow = -3874,
        BulletType_CheckMark = -3844,
    }

    /// <summary>
    /// Values 0, 1, 2 and 4 are distinct bits with None at 0, so they can be combined with OR, for
    /// example Substitution | NotationE = 3.
    /// </summary>
    [Guid("E55A473E-BD03-46CA-BF73-728B4A0225F4")]
    public enum AdvRtfEngineCellNumericFormatConstants
    {
        CellNumericFormat_None = 0,
        CellNumericFormat_Substitution = 1,
        CellNumericFormat_NotationE = 2,
        CellNumericFormat_AllignRight = 4,
    }

    /// <summary>
    /// Single-choice values 0 to 2. Normal is 0 and is therefore the default.
    /// </summary>
    [Guid("58675ABA-77C2-4D5A-8833-06CBA5537787")]
    public enum AdvRtfEngineCellStatusConstants
    {
        CellStatus_Normal = 0,
        CellStatus_Deleted = 1,
        CellStatus_Merged = 2,
    }

    /// <summary>
    /// These values are not separate bits. 5 equals 4 | 1 and 6 equals 4 | 2, so OR-combining
    /// members produces another member, and each value must be treated as a single choice.
    /// </summary>
    [Guid("B60EFA03-2DFC-46C2-BFB6-C7C569F1E70C")]
    public enum AdvRtfEngineCellVertTextAlignConstants
    {
        CellVertTextAlign_Normal = 0,
        CellVertTextAlign_LeftAlign_BottomUp = 1,
        CellVertTextAlign_RightAlign_TopDown = 2,
        CellVertTextAlign_TopAligned = 4,
        CellVertTextAlign_VerticallyCentered = 5,
        CellVertTextAlign_BottomAligned = 6,
    }

    /// <summary>
    /// Contiguous single-choice values 1 to 18, with none at 0.
    /// </summary>
    [Guid("E4F764A8-A1A7-4E75-9F2C-869A2C88F9B8")]
    public enum AdvRtfEngineDestinationStateConstants
    {
        DestinationState_FontTable = 1,
        DestinationState_ColorTable = 2,
        DestinationState_ListTable = 3,
        DestinationState_StyleSheet = 4,
        DestinationState_RTFHeader = 5,
        DestinationState_Normal = 6,
        DestinationState_Skip = 7,
        DestinationState_Header = 8,
        DestinationState_Footer = 9,
        DestinationState_FootNote = 10,
        DestinationState_EndNote = 11,
        DestinationState_DirectAccessTable = 12,
        DestinationState_DirectAccessTableCell = 13,
        DestinationState_SequentialAccessTable = 14,
        DestinationState_SequentialAccess_DEF_Table = 15,
        DestinationState_Selection = 16,
        DestinationState_Bookmark = 17,
        DestinationState_Shape = 18,
    }

    /// <summary>
    /// Values 1 to 42 name field kinds.
    /// </summary>
    [Guid("E9272481-BC4C-4070-B94F-8670F2933DC9")]
    public enum AdvRtfEngineFieldTypeConstants
    {
        FieldType_TodayDate = 1,
        FieldType_CreateDate = 2,
        FieldType_PrintDate = 3,
        FieldType_SaveDate = 4,
        FieldType_CurrentTime = 5,
        FieldType_TotalEditTime = 6,
        FieldType_Author = 7,
        FieldType_Comments = 8,
        FieldType_FileName = 9,
        FieldType_FileSize = 10,
        FieldType_Keywords = 11,
        FieldType_LastSavedBy = 12,
        FieldType_NumChars = 13,
        FieldType_NumPages = 14,
        FieldType_NumWords = 15,
        FieldType_Subject = 16,
        FieldType_Title = 17,
        FieldType_Equation = 18,
        FieldType_IndexEntry = 19,
        FieldType_Symbol = 20,
        FieldType_Index = 21,
        FieldType_TOC = 22,
        FieldType_Hyperlink = 23,
        FieldType_IncludePict = 24,
        FieldType_IncludeText = 25,
        FieldType_Link = 26,
        FieldType_NoteRef = 27,
        FieldType_PageRef = 28,
        FieldType_Ref = 29,
        FieldType_AutoNumOut = 30,
        FieldType_AutoNum = 31,
        FieldType_ListNum = 32,
        FieldType_Page = 33,
        FieldType_Section = 34,
        FieldType_SectionPages = 35,
        FieldType_SequenceNumber = 36,
        FieldType_UserAddress = 37,
        FieldType_UserName = 38,
        FieldType_Tab = 39,
        FieldType_Linefeed = 40,
        FieldType_Par = 41,
        FieldType_NewPage = 42,
        /// <summary>
        /// MaxValue is one past the last real field kind (42), so a range check for a valid kind is
        /// value &gt;= 1 &amp;&amp; value &lt; FieldType_MaxValue.
        /// </summary>
        FieldType_MaxValue = 43,
    }

    /// <summary>
    /// Contiguous values 0 to 4. The 0 member is the default of an unset field.
    /// </summary>
    [Guid("514A0733-D27F-4402-94D5-7C8A2BBD35FD")]
    public enum AdvRtfEngineFileSystemConstants
    {
        FileSystemType_MACFS = 0,
        FileSystemType_MSDOSFS = 1,
        FileSystemType_NTFS = 2,
        FileSystemType_HPFS = 3,
        FileSystemType_NETWORKFS = 4,
    }

    /// <summary>
    /// A bit set with Normal at 0 and each attribute on its own bit from 1 to 4096. Combine them
    /// with OR: Bold | Italic | Underline = 1 | 2 | 4 = 7. Without a FlagsAttribute, ToString on
    /// such a combination prints the number rather than member names.
    /// </summary>
    [Guid("E77F6FA9-F437-42BC-95FC-27E1899BFED0")]
    public enum AdvRtfEngineFontAttributesConstants
    {
        FontAttributes_Normal = 0,
        FontAttributes_Bold = 1,
        FontAttributes_Italic = 2,
        FontAttributes_Underline = 4,
        FontAttributes_Smallcaps = 8,
        FontAttributes_Superscript = 16,
        FontAttributes_Subscript = 32,
        FontAttributes_Allcaps = 64,
        FontAttributes_Emboss = 128,
        FontAttributes_Engrave = 256,
        FontAttributes_Outline = 512,
        FontAttributes_Strike = 1024,
        FontAttributes_Strikedbl = 2048,
        FontAttributes_Shadow = 4096,
    }

    /// <summary>
    /// Single-choice values 1 to 4. They are numerically identical to the header location enum that
    /// follows, but the two are separate types, so comparing them needs a cast.
    /// </summary>
    [Guid("7E6D9D4A-B6ED-4A95-98AB-AEDF87E94760")]
    public enum AdvRtfEngineFooterLocationConstants
    {
        Footer_AllPages = 1,
        Footer_LeftPages = 2,
        Footer_RightPages = 3,
        Footer_FirstPages = 4,
    }

    /// <summary>
    /// Same numbers as the footer locations above, 1 to 4, with no member at 0.
    /// </summary>
    [Guid("7EAD2CA0-3598-4D28-AD9F-CC8EDC653D31")]
    public enum AdvRtfEngineHeaderLocationConstants
    {
        Header_AllPages = 1,
        Header_LeftPages = 2,
        Header_RightPages = 3,
        Header_FirstPages = 4,
    }

    /// <summary>
    /// A bit set of seven parts on bits 1 to 64, combined with OR, for example Title | DateTime =
    /// 12. All is -1, every bit set, which includes any present or added part.
    /// </summary>
    [Guid("B052185F-BB07-4390-AFA6-68BE2B93849C")]
    public enum AdvRtfEngineHeaderPagePartsConstants
    {
        HeaderPageParts_Study = 1,
        HeaderPageParts_Company = 2,
        HeaderPageParts_Title = 4,
        HeaderPageParts_DateTime = 8,
        HeaderPageParts_Remarks = 16,
        HeaderPageParts_Revisions = 32,
        HeaderPageParts_JumpLine = 64,
        HeaderPageParts_All = -1,
    }

    /// <summary>
    /// Single-choice values 1 to 8. The default 0 names no format.
    /// </summary>
    [Guid("2A2D52A3-C91E-4050-81F8-39CE15D7EC39")]
    public enum AdvRtfEngineImageFormatConstants
    {
        ImageFormat_WMF = 1,
        ImageFormat_EMF = 2,
        ImageFormat_JPG = 3,
        ImageFormat_BMP = 4,
        ImageFormat_GIF = 5,
        ImageFormat_PCX = 6,
        ImageFormat_TGA = 7,
        ImageFormat_TIF = 8,
    }

    /// <summary>
    /// Single-choice values 1 to 3 selecting the unit in which an image size is given.
    /// </summary>
    [Guid("593AEE43-F32D-4908-AE8B-9BCA8A928EBD")]
    public enum AdvRtfEngineImageSizeConstants
    {
        ImageSize_cm = 1,
        ImageSize_Twips = 2,
        ImageSize_Scale = 3,
    }

    /// <summary>
    /// Single-choice values 1 to 3, with no member at 0.
    /// </summary>
    [Guid("09773EDF-EBC4-4D94-8475-94ADF6D60830")]
    public enum AdvRtfEngineLanguageIDTypeConstants
    {
        LanguageIDType_Plain = 1,
        LanguageIDTypeEastAsian = 2,
        LanguageIDTypeSothAsianMiddleEastern = 3,
    }

    /// <summary>
    /// Single-choice values 0 to 2. Left is 0 and is therefore the default.
    /// </summary>
    [Guid("9F59A6E3-0314-4183-A91E-75215EFFABAE")]
    public enum AdvRtfEngineListJustifyConstants
    {
        ListJustify_Left = 0,
        ListJustify_Center = 1,
        ListJustify_Right = 2,
    }

    /// <summary>
    /// Zero-based: level n is stored as n - 1, so Level1 is 0 and Level9 is 8. Converting a
    /// one-based level number needs a subtraction, for example 3 becomes ListLevel_Level3 = 2.
    /// </summary>
    [Guid("0E3FD476-2A0B-44D1-AE55-AB35B04131E1")]
    public enum AdvRtfEngineListLevelConstants
    {
        ListLevel_Level1 = 0,
        ListLevel_Level2 = 1,
        ListLevel_Level3 = 2,
        ListLevel_Level4 = 3,
        ListLevel_Level5 = 4,
        ListLevel_Level6 = 5,
        ListLevel_Level7 = 6,
        ListLevel_Level8 = 7,
        ListLevel_Level9 = 8,
    }

    /// <summary>
    /// Values 0 to 7 are contiguous, then jump to 22, 23 and 255, so a loop or range check over 0
    /// to 7 misses Bullet, ZeroArabic and None. Arabic is 0 and is the default.
    /// </summary>
    [Guid("211DCBE3-401C-4078-9C35-75874CF1E458")]
    public enum AdvRtfEngineListNumberingConstants
    {
        ListNumbering_Arabic = 0,
        ListNumbering_RomanUpper = 1,
        ListNumbering_RomanLower = 2,
        ListNumbering_LetterUper = 3,
        ListNumbering_LetterLower = 4,
        ListNumbering_Ordinal = 5,
        ListNumbering_Cardinal = 6,
        ListNumbering_OrdinalText = 7,
        ListNumbering_ZeroArabic = 22,
        ListNumbering_Bullet = 23,
        ListNumbering_None = 255,
    }

    /// <summary>
    /// Single-choice values 0 to 2. FollowTab is 0 and is therefore the default.
    /// </summary>
    [Guid("C3A82583-4F55-4C6D-BBED-54D998A55BCB")]
    public enum AdvRtfEngineListSeparatorConstants
    {
        ListSeparator_FollowTab = 0,
        ListSeparator_FollowSpace = 1,
        ListSeparator_FollowNothing = 2,
    }

    /// <summary>
    /// Values 1 to 5. Default is 1 here, not 0, so a zero-initialized field does not equal
    /// NotePosition_Default.
    /// </summary>
    [Guid("094AFDC3-3B0E-4CFD-A893-4F916487B077")]
    public enum AdvRtfEngineNotePositionConstants
    {
        NotePosition_Default = 1,
        NotePosition_Bottom = 2,
        NotePosition_BeneathText = 3,
        NotePosition_EndSection = 4,
        NotePosition_EndDocument = 5,
    }

    /// <summary>
    /// Single-choice values 1 to 5, with no member at 0.
    /// </summary>
    [Guid("EFCAB1F3-ABFD-496E-A0A8-81F6F4F54544")]
    public enum AdvRtfEnginePageNumberFormatConstants
    {
        PageNumberFormat_Decimal = 1,
        PageNumberFormat_URoman = 2,
        PageNumberFormat_LRoman = 3,
        PageNumberFormat_ULetter = 4,
        PageNumberFormat_LLetter = 5,
    }

    /// <summary>
    /// Custom is 1. After it the sizes come in pairs whose H variant is one more than its base, for
    /// example A4 = 4 and A4H = 5, Letter = 12 and LetterH = 13, up to Envelope7H = 27.
    /// </summary>
    [Guid("AB4F314E-88E3-4A6E-BA96-848ABB7AB5BF")]
    public enum AdvRtfEnginePaperSizeConstants
    {
        PaperSize_Custom = 1,
        PaperSize_A5 = 2,
        PaperSize_A5H = 3,
        PaperSize_A4 = 4,
        PaperSize_A4H = 5,
        PaperSize_A3 = 6,
        PaperSize_A3H = 7,
        PaperSize_B5 = 8,
        PaperSize_B5H = 9,
        PaperSize_Legal = 10,
        PaperSize_LegalH = 11,
        PaperSize_Letter = 12,
        PaperSize_LetterH = 13,
        PaperSize_Executive = 14,
        PaperSize_ExecutiveH = 15,
        PaperSize_Envelope9 = 16,
        PaperSize_Envelope9H = 17,
        PaperSize_Envelope10 = 18,
        PaperSize_Envelope10H = 19,
        PaperSize_EnvelopeDL = 20,
        PaperSize_EnvelopeDLH = 21,
        PaperSize_EnvelopeC5 = 22,
        PaperSize_EnvelopeC5H = 23,
        PaperSize_EnvelopeB5 = 24,
        PaperSize_EnvelopeB5H = 25,
        PaperSize_Envelope7 = 26,
        PaperSize_Envelope7H = 27,
    }

    /// <summary>
    /// UserDefined is 0 and is therefore the default, followed by 1 and 2.
    /// </summary>
    [Guid("6C13C6D7-C5E6-48E3-ACBF-9C2ACB4744E1")]
    public enum AdvRtfEnginePredefinedFooterConstants
    {
        Footer_UserDefined = 0,
        Footer_Border = 1,
        Footer_Table = 2,
    }

    /// <summary>
    /// Same layout as the footer presets: UserDefined at 0, then 1 and 2.
    /// </summary>
    [Guid("D8EC44B2-D2F4-4089-8A13-A3B12F2FCCFF")]
    public enum AdvRtfEnginePredefinedHeaderConstants
    {
        Header_UserDefined = 0,
        Header_Border = 1,
        Header_Product = 2,
    }

    /// <summary>
    /// Single-choice values 1 to 4. Null is 1, so it differs from the 0 default.
    /// </summary>
    [Guid("7DC18A90-71A7-4233-9B46-4E0852AA4565")]
    public enum AdvRtfEngineRowSeparatorConstants
    {
        RowSeparator_Null = 1,
        RowSeparator_Border = 2,
        RowSeparator_Line = 3,
        RowSeparator_UserDefined = 4,
    }

    /// <summary>
    /// Values 1 to 5. None is 1, not 0, so a field left at 0 is not SectionBreak_None.
    /// </summary>
    [Guid("F45C467B-1249-429A-916E-2F8D1A16B6E8")]
    public enum AdvRtfEngineSectionBreakTypeConstants
    {
        SectionBreak_None = 1,
        SectionBreak_Column = 2,
        SectionBreak_Even = 3,
        SectionBreak_Odd = 4,
        SectionBreak_Page = 5,
    }

    /// <summary>
    /// Two choices, 1 and 2, with no member at 0.
    /// </summary>
    [Guid("B4A817F2-C44A-4FE1-BA9F-4B51747F0A3A")]
    public enum AdvRtfEngineSectionJumpConstants
    {
        SectionJump_NoBreak = 1,
        SectionJump_PageJump = 2,
    }

    /// <summary>
    /// Contiguous single-choice values 0 to 7. Solid is 0 and is therefore the default.
    /// </summary>
    [Guid("6ABF7217-A6E8-4812-AC81-F223114C832A")]
    public enum AdvRtfEngineShapeFillTypeConstants
    {
        ShapeFillType_Solid = 0,
        ShapeFillType_Pattern = 1,
        ShapeFillType_Texture = 2,
        ShapeFillType_Picture = 3,
        ShapeFillType_ShadeStart2End = 4,
        ShapeFillType_Rect2End = 5,
        ShapeFillType_Out2End = 6,
        ShapeFillType_Angle = 7,
    }

    /// <summary>
    /// Single-choice values 1 to 3, with no member at 0.
    /// </summary>
    [Guid("349B7281-0BB2-4632-A650-EB5F99996E24")]
    public enum AdvRtfEngineShapeHorizontalOriginConstants
    {
        ShapeHorizontalOrigin_FromColumn = 1,
        ShapeHorizontalOrigin_FromPage = 2,
        ShapeHorizontalOrigin_FromMargin = 3,
    }

    /// <summary>
    /// Contiguous values 0 to 4, where 0 is the default member.
    /// </summary>
    [Guid("41C11F83-C0FF-4960-8755-5CF94CE9C77C")]
    public enum AdvRtfEngineShapeTextFlowConstants
    {
        ShapeTextFlow_HorizontalNonASCII = 0,
        ShapeTextFlow_Top2BottomASCII = 1,
        ShapeTextFlow_Bottom2TopNonASCII = 2,
        ShapeTextFlow_Top2BottomNonASCII = 3,
        ShapeTextFlow_HorizontalASCII = 4,
    }

    /// <summary>
    /// The shape numbers have gaps (for example 5, 6, 9 to 12 and 15 to 18 are absent). Only the
    /// listed members are named, and Enum.IsDefined is false for the missing numbers.
    /// </summary>
    [Guid("4FBA3652-A4B5-494B-8B3B-5562472F08F7")]
    public enum AdvRtfEngineShapeTypeConstants
    {
        ShapeType_Rectangle = 1,
        ShapeType_RoundRectangle = 2,
        ShapeType_Ellipse = 3,
        ShapeType_Diamond = 4,
        ShapeType_Parallelogram = 7,
        ShapeType_Trapezoid = 8,
        ShapeType_Arrow = 13,
        ShapeType_ThickArrow = 14,
        ShapeType_Arc = 19,
        ShapeType_Line = 20,
        ShapeType_Callout1 = 41,
        ShapeType_Callout2 = 42,
        ShapeType_Callout3 = 43,
        ShapeType_PictureFrame = 75,
        ShapeType_CloudCallout = 106,
        ShapeType_TextPlain = 136,
        ShapeType_TextBox = 202,
    }

    /// <summary>
    /// Single-choice values 1 to 3, with no member at 0.
    /// </summary>
    [Guid("5F7FECB9-9616-4901-836F-2DBCB8C9F0CB")]
    public enum AdvRtfEngineShapeVeritcalOriginConstants
    {
        ShapeVerticalOrigin_FromParagraph = 1,
        ShapeVerticalOrigin_FromPage = 2,
        ShapeVerticalOrigin_FromMargin = 3,
    }

    /// <summary>
    /// Same member names and values as the enum above, but with no GuidAttribute. As separate
    /// types, the two need a cast to convert between them, and the values carry over unchanged, for
    /// example FromPage is 2 in both.
    /// </summary>
    public enum AdvRtfEngineShapeVerticalOriginConstants
    {
        ShapeVerticalOrigin_FromParagraph = 1,
        ShapeVerticalOrigin_FromPage = 2,
        ShapeVerticalOrigin_FromMargin = 3,
    }

    /// <summary>
    /// Single-choice values 1 to 5, with no member at 0.
    /// </summary>
    [Guid("5C754227-8ACC-4EF4-A1E1-34308EC8E863")]
    public enum AdvRtfEngineShapeWrapingStyleConstants
    {
        ShapeWraptingStyle_TopBottom = 1,
        ShapeWraptingStyle_Around = 2,
        ShapeWraptingStyle_None = 3,
        ShapeWraptingStyle_Tyght = 4,
        ShapeWraptingStyle_Through = 5,
    }

    /// <summary>
    /// Values 0, 1, 2 and 4 are distinct bits with None at 0. An OR of them, for example Equal |
    /// Superior = 5, is a number no single member has.
    /// </summary>
    [Guid("81AA6054-E097-4589-96D0-00DACCA15893")]
    public enum AdvRtfEngineSubstitutionTypeConstants
    {
        SubstitutionType_None = 0,
        SubstitutionType_Equal = 1,
        SubstitutionType_Inferior = 2,
        SubstitutionType_Superior = 4,
    }

    /// <summary>
    /// Contiguous values 0 to 5. None is 0 and is therefore the default.
    /// </summary>
    [Guid("D0C8EA07-C078-49A3-B887-663648883E20")]
    public enum AdvRtfEngineTabLeaderConstants
    {
        TabLeader_None = 0,
        TabLeader_Dots = 1,
        TabLeader_Hypens = 2,
        TabLeader_Underline = 3,
        TabLeader_Thickline = 4,
        TabLeader_Equalsign = 5,
    }

    /// <summary>
    /// Single-choice values 1 to 5, with no member at 0.
    /// </summary>
    [Guid("9F325215-2328-4FBD-83D4-8E5F0D474017")]
    public enum AdvRtfEngineTabTypeConstants
    {
        TabType_Left = 1,
        TabType_Right = 2,
        TabType_Center = 3,
        TabType_Float = 4,
        TabType_Bar = 5,
    }

    /// <summary>
    /// Single-choice values 1 to 7, with no member at 0.
    /// </summary>
    [Guid("655B8E40-F6CD-40A9-A984-043018191739")]
    public enum AdvRtfEngineTableOfContentsConstants
    {
        TOC_FromTemplate = 1,
        TOC_Classic = 2,
        TOC_Distinctive = 3,
        TOC_Fancy = 4,
        TOC_Modern = 5,
        TOC_Formal = 6,
        TOC_Simple = 7,
    }

    /// <summary>
    /// Contiguous values 0 to 13, with None at 0 as the default.
    /// </summary>
    [Guid("B84EE7F3-D5F1-44FE-B631-CFDC129C9D66")]
    public enum AdvRtfEngineTextureTypeConstants
    {
        TextureType_None = 0,
        TextureType_Horiz = 1,
        TextureType_Vert = 2,
        TextureType_FwdDiag = 3,
        TextureType_BwdDiag = 4,
        TextureType_Cross = 5,
        TextureType_CrossDiag = 6,
        TextureType_DarkHoriz = 7,
        TextureType_DarkVert = 8,
        TextureType_DarkFwdDiag = 9,
        TextureType_DarkBckDiag = 10,
        TextureType_DarkCross = 11,
        TextureType_DarkCrossDiag = 12,
        TextureType_Shading = 13,
    }

    /// <summary>
    /// Two choices, 1 and 2. A field left at 0 matches neither.
    /// </summary>
    [Guid("00E4A71C-3E95-4D7C-8E2D-43AC59463A40")]
    public enum AdvRtfEngineWidthConstants
    {
        Width_CM = 1,
        Width_Proportion = 2,
    }
}
#pragma warning restore 1591
