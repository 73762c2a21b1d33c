/*
 * Declares the managed shapes a .NET caller uses to work with a COM RTF engine: one late-bound
 * event interface, a delegate with the same signature, and a set of sequential records. The
 * interop marshaler copies these records field by field to and from native memory. The records
 * nest by value, so document, image, paragraph, style and table records carry smaller records such
 * as margins, borders and texture inline, and several hold SAFEARRAYs of further records. Native
 * code reads each record by offset, so field order, field types, packing and marshaling attributes
 * together define the binary contract. Reordering, retyping or inserting a field moves every later
 * offset.
 */
namespace RTFENGINECOMLib {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// COM-imported event interface identified by its GUID. Because it is IDispatch-only, calls
    /// arrive through IDispatch::Invoke keyed by DISPID rather than through vtable slots, so the
    /// DispId on the method binds it, not its position. The hidden, non-extensible and dispatchable
    /// flags mirror type library attributes.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("0E3A5443-30D6-4E81-98CC-271E79D37864")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IAdvRtfDocumentEngineEvent {
        
        /// <summary>
        /// DISPID 1 is the only dispatch member, an error notification carrying a 16-bit code and a
        /// description. The description arrives as a BSTR and the marshaler turns it into a managed
        /// string.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void RTFEngineError(System.Int16 EventID, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string EventDescription);
    }
    
    /// <summary>
    /// Has the same parameter list and BSTR marshaling as RTFEngineError, so a method written for
    /// this delegate accepts exactly the arguments that event method receives. ComVisible(false)
    /// keeps the delegate type out of what COM clients see.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void IAdvRtfDocumentEngineEvent_RTFEngineErrorEventHandler(System.Int16 EventID, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string EventDescription);
    
    /// <summary>
    /// Pack=4 caps alignment at four bytes. Index sits at offset 0, and BorderColor is padded up to
    /// a four-byte boundary after the two-byte BorderColorIndex.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=4)]
    public struct tagAdvRTFEngineBorderInfo {
        
        public short Index;
        
        public RTFENGINECOMLib.AdvRtfEngineBorderTypeConstants BorderType;
        
        public RTFENGINECOMLib.AdvRtfEngineBorderStyleConstants BorderStyle;
        
        public RTFENGINECOMLib.AdvRtfEngineBorderWidthConstants BorderWidth;
        
        public short BorderColorIndex;
        
        /// <summary>
        /// ComAliasName only records the stdole OLE_COLOR name. Marshaling treats the field as a
        /// plain 32-bit unsigned value, so the color encoding is whatever the native side writes or
        /// reads.
        /// </summary>
        [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_COLOR")]
        public uint BorderColor;
    }
    
    /// <summary>
    /// Under Pack=8, FontFlags sits at 0, FontColor at 4, the four shorts at 8, 10, 12 and 14, and
    /// FontName at 16. FontName is a pointer of 4 or 8 bytes depending on process bitness, giving a
    /// size of 20 or 24.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=8)]
    public struct tagAdvRTFEngineCharacterProperties {
        
        public int FontFlags;
        
        [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_COLOR")]
        public uint FontColor;
        
        public short FontIndex;
        
        public short FontSize;
        
        public short FontColorIndex;
        
        public short FontColorIndex_NotUsed;
        
        /// <summary>
        /// LPWStr marshals the string as a pointer to a null-terminated UTF-16 buffer rather than a
        /// length-prefixed BSTR. This record and the style sheet therefore use a different string
        /// convention from the list, shape and table records.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
        public string FontName;
    }
    
    /// <summary>
    /// Embeds the paper and margin records by value, so their bytes sit inline at the start of this
    /// one. Any change to those structs shifts every later field here.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=8)]
    public struct tagAdvRTFEngineDocumentProperties {
        
        [System.Runtime.InteropServices.ComAliasNameAttribute("RTFENGINECOMLib.AdvRTFEnginePaperInfo")]
        public RTFENGINECOMLib.tagAdvRTFEnginePaperInfo PaperInfo;
        
        [System.Runtime.InteropServices.ComAliasNameAttribute("RTFENGINECOMLib.AdvRTFEngineMarginInfo")]
        public RTFENGINECOMLib.tagAdvRTFEngineMarginInfo MarginInfo;
        
        public short PgNoStart;
        
        public short FacingPages;
        
        public short Landscape;
        
        /// <summary>
        /// Under Pack=8 this double aligns to an eight-byte boundary, so padding follows the three
        /// preceding shorts.
        /// </summary>
        public double DefaultTab;
        
        public int Language;
        
        public int LanguageEA;
        
        public int LanguageSAME;
        
        public short EnableWidowOrphanControl;
        
        public RTFENGINECOMLib.AdvRtfEngineNotePositionConstants FootnotePositions;
        
        public RTFENGINECOMLib.AdvRtfEngineNotePositionConstants EndnotePositions;
        
        public double HyphenationHotZone;
        
        public short AlignPageAndPrgraphBrdrs;
        
        public short PageBorderSurroundHeader;
        
        public short PageBorderSurroundFooter;
        
        /// <summary>
        /// A single border record held inline, whereas the paragraph record carries its borders as
        /// a SAFEARRAY.
        /// </summary>
        [System.Runtime.InteropServices.ComAliasNameAttribute("RTFENGINECOMLib.AdvRTFEngineBorderInfo")]
        public RTFENGINECOMLib.tagAdvRTFEngineBorderInfo BorderInfo;
    }
    
    /// <summary>
    /// Pack=4 with only ints and shorts gives a fixed layout. The four size ints occupy bytes 0 to
    /// 15, the two scale shorts 16 to 19, the five ints from PictureTopCrop to PictureScaleForMac
    /// 20 to 39, and PictureShapeProp 40 to 41. The size then rounds up to 44. Inserting a short
    /// before any int would add two bytes of padding and shift later offsets.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=4)]
    public struct tagAdvRTFEngineImageDimensions {
        
        public int PictureWidth;
        
        public int PictureHeight;
        
        public int PictureDesiredWidth;
        
        public int PictureDesiredHeight;
        
        public short PictureHorizScale;
        
        public short PictureVertScale;
        
        public int PictureTopCrop;
        
        public int PictureBottomCrop;
        
        public int PictureLeftCrop;
        
        public int PictureRightCrop;
        
        public int PictureScaleForMac;
        
        public short PictureShapeProp;
    }
    
    /// <summary>
    /// Nests the Pack=4 dimensions record and the Pack=8 shape position record inline. The shape
    /// position block contains doubles, so it starts on an eight-byte boundary.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=8)]
    public struct tagAdvRTFEngineImageProperties {
        
        public RTFENGINECOMLib.AdvRtfEngineBorderStyleConstants Border;
        
        public RTFENGINECOMLib.AdvRtfEngineTextureTypeConstants Shading;
        
        public RTFENGINECOMLib.AdvRtfEngineImageFormatConstants ImageFormat;
        
        public RTFENGINECOMLib.AdvRtfEngineBitmapInfoConstants BitmapInfo;
        
        [System.Runtime.InteropServices.ComAliasNameAttribute("RTFENGINECOMLib.AdvRTFEngineImageDimensions")]
        public RTFENGINECOMLib.tagAdvRTFEngineImageDimensions PictureDimensions;
        
        [System.Runtime.InteropServices.ComAliasNameAttribute("RTFENGINECOMLib.AdvRTFEngineShapePosition")]
        public RTFENGINECOMLib.tagAdvRTFEngineShapePosition ShapePosition;
    }
    
    /// <summary>
    /// Mixes an inline fixed-size array with two BSTR strings, so the record is not blittable and
    /// must be copied by the marshaler rather than pinned.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=8)]
    public struct tagAdvRTFEngineListProperties {
        
        public short ListID;
        
        public short NumberOfLevels;
        
        /// <summary>
        /// ByValArray places exactly nine enum slots inline in the native record instead of a
        /// pointer. NumberOfLevels is a separate field that this declaration does not tie to the
        /// array.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=9)]
        public RTFENGINECOMLib.AdvRtfEngineListNumberingConstants[] ListNumberingType;
        
        public RTFENGINECOMLib.AdvRtfEngineBulletTypeConstants BulletType;
        
        public RTFENGINECOMLib.AdvRtfEngineListJustifyConstants Justify;
        
        public RTFENGINECOMLib.AdvRtfEngineListSeparatorConstants ListSeparator;
        
        /// <summary>
        /// The marshaler allocates BSTRs when the record goes to native code and converts them back
        /// to managed strings on return; a null string is sent as a null BSTR.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string ListName;
        
        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string Suffix;
    }
    
    /// <summary>
    /// Six doubles with no padding, at offsets 0, 8, 16, 24, 32 and 40, for a size of 48 bytes.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=8)]
    public struct tagAdvRTFEngineMarginInfo {
        
        public double LeftMargin;
        
        public double RightMargin;
        
        public double TopMargin;
        
        public double BottomMargin;
        
        public double HeaderMargin;
        
        public double FooterMargin;
    }
    
    /// <summary>
    /// PaperSize precedes two doubles, so under Pack=8 Width starts at offset 8 after padding and
    /// Height at 16.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=8)]
    public struct tagAdvRTFEnginePaperInfo {
        
        public RTFENGINECOMLib.AdvRtfEnginePaperSizeConstants PaperSize;
        
        public double Width;
        
        public double Height;
    }
    
    /// <summary>
    /// Two SAFEARRAY fields sit beside their counts. The counts are plain shorts that nothing here
    /// keeps equal to the array lengths, so a caller filling the record sets both.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=8)]
    public struct tagAdvRTFEngineParagraphProperties {
        
        public double LeftIndent;
        
        public double RightIndent;
        
        public double FirstLineIndent;
        
        public short SpacesBefore;
        
        public short SpacesAfter;
        
        public short SpacesBetweenLines;
        
        public RTFENGINECOMLib.AdvRtfEngineAlignTypeConstants Justify;
        
        /// <summary>
        /// Texture info is embedded by value as a Pack=4 block of shorts and uints.
        /// </summary>
        public RTFENGINECOMLib.tagAdvRTFEngineTextureInfo TextureInfo;
        
        public short TabInfoCount;
        
        /// <summary>
        /// VT_RECORD passes the tab records as a SAFEARRAY of user-defined types rather than an
        /// inline array; the SAFEARRAY carries its own bounds.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_RECORD)]
        public RTFENGINECOMLib.tagAdvRTFEngineTabInfo[] TabInfo;
        
        public short BorderInfoCount;
        
        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_RECORD)]
        public RTFENGINECOMLib.tagAdvRTFEngineBorderInfo[] BorderInfo;
        
        public short KeepLinesTogether;
        
        public short KeepWithNextParagraph;
        
        public short WidowOrphanControl;
        
        public short ListIndex;
    }
    
    /// <summary>
    /// ColsNo is followed by a double, so six padding bytes put SpaceBetweenColumns at offset 8,
    /// and the ColumnsWidth SAFEARRAY pointer follows at 16.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=8)]
    public struct tagAdvRTFEngineSectionProperties {
        
        public short ColsNo;
        
        public double SpaceBetweenColumns;
        
        /// <summary>
        /// VT_R8 makes the widths a SAFEARRAY of 8-byte doubles whose length is independent of
        /// ColsNo in this declaration.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_R8)]
        public double[] ColumnsWidth;
        
        public short LineBetweenColumns;
        
        public RTFENGINECOMLib.AdvRtfEngineSectionBreakTypeConstants SectBreak;
        
        public double HeaderPosition;
        
        public double FooterPosition;
        
        public RTFENGINECOMLib.AdvRtfEnginePageNumberFormatConstants PgNoFormat;
        
        public short StartPageNumber;
        
        public short ContinuosNumbering;
        
        public short HasTitlePage;
        
        public short Landscape;
    }
    
    /// <summary>
    /// Four doubles fill offsets 0 to 31, so the two origin enums and ShapeID follow from offset 32
    /// with no padding before them.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=8)]
    public struct tagAdvRTFEngineShapePosition {
        
        public double ShapeLeft;
        
        public double ShapeTop;
        
        public double ShapeBottom;
        
        public double ShapeRight;
        
        public RTFENGINECOMLib.AdvRtfEngineShapeHorizontalOriginConstants HorizontalOrigin;
        
        [System.Runtime.InteropServices.ComAliasNameAttribute("RTFENGINECOMLib.AdvRtfEngineShapeVeritcalOriginConstants")]
        public RTFENGINECOMLib.AdvRtfEngineShapeVeritcalOriginConstants VerticalOrigin;
        
        public int ShapeID;
    }
    
    /// <summary>
    /// A name and value pair: a BSTR pointer followed by a 32-bit int. The size is 8 bytes in a
    /// 32-bit process and 16 in a 64-bit one after padding.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=8)]
    public struct tagAdvRTFEngineShapeProperties {
        
        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string PropertyName;
        
        public int PropertyValueInformation;
    }
    
    /// <summary>
    /// Embeds the character and paragraph records by value, and through the paragraph record it
    /// carries two SAFEARRAYs. Copying a style sheet to native memory therefore allocates its
    /// strings, the font name and those arrays. The table and column records embed this whole
    /// record again.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=8)]
    public struct tagAdvRTFEngineStyleSheet {
        
        /// <summary>
        /// The four strings in this record use LPWStr, matching FontName but not the BSTR strings
        /// of the list and table records.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
        public string StyleName;
        
        public short CharacterStyle;
        
        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
        public string BaseStyleName;
        
        public short BaseStyleIndex;
        
        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
        public string NextStyleName;
        
        public short NextStyleIndex;
        
        public short AutoUpdate;
        
        public short Hidden;
        
        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
        public string StyleRTFSpecs;
        
        [System.Runtime.InteropServices.ComAliasNameAttribute("RTFENGINECOMLib.AdvRTFEngineCharacterProperties")]
        public RTFENGINECOMLib.tagAdvRTFEngineCharacterProperties CharProp;
        
        [System.Runtime.InteropServices.ComAliasNameAttribute("RTFENGINECOMLib.AdvRTFEngineParagraphProperties")]
        public RTFENGINECOMLib.tagAdvRTFEngineParagraphProperties ParProp;
    }
    
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=8)]
    public struct tagAdvRTFEngineTabInfo {
        
        public short Index;
        
        /// <summary>
        /// Index is a short and TabPosition a double, so under Pack=8 bytes 2 to 7 are padding and
        /// TabPosition sits at offset 8.
        /// </summary>
        public double TabPosition;
        
        public RTFENGINECOMLib.AdvRtfEngineTabTypeConstants TabType;
        
        public RTFENGINECOMLib.AdvRtfEngineTabLeaderConstants TabLeaderType;
    }
    
    /// <summary>
    /// One table cell: position, status, a BSTR Contents, merge coordinates and a full style sheet
    /// inline, so each cell carries the nested character and paragraph data with it.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=8)]
    public struct tagAdvRTFEngineTable {
        
        public short RowNo;
        
        public short ColumnNo;
        
        public RTFENGINECOMLib.AdvRtfEngineCellStatusConstants CellStatus;
        
        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string Contents;
        
        public short TitleRow;
        
        public short StartMergeCellRow;
        
        public short StartMergeCellColumn;
        
        public short StyleIndex;
        
        [System.Runtime.InteropServices.ComAliasNameAttribute("RTFENGINECOMLib.AdvRTFEngineStyleSheet")]
        public RTFENGINECOMLib.tagAdvRTFEngineStyleSheet CellStyle;
        
        public RTFENGINECOMLib.AdvRtfEngineCellVertTextAlignConstants VertAlign;
    }
    
    /// <summary>
    /// A column entry nests a whole style sheet by value, followed by a SAFEARRAY of cell records.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=8)]
    public struct tagAdvRTFEngineTableColumnInfo {
        
        public double Width;
        
        public short StyleIndex;
        
        [System.Runtime.InteropServices.ComAliasNameAttribute("RTFENGINECOMLib.AdvRTFEngineStyleSheet")]
        public RTFENGINECOMLib.tagAdvRTFEngineStyleSheet ColumnStyle;
        
        public short RowsNo;
        
        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_RECORD)]
        public AdvRTFEngineTableCellInfo[] Cell;
        
        public int NumericFormats;
    }
    
    /// <summary>
    /// ColumnInfo is a SAFEARRAY of column records, each nesting a style sheet and its own cell
    /// SAFEARRAY, so marshaling this record walks several levels of arrays and records. ColumnsNo
    /// and DisplayedColumnsNo are separate shorts that this declaration does not tie to the array
    /// length.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=8)]
    public struct tagAdvRTFEngineTableProperties {
        
        public short NumericData;
        
        public short ColumnsNo;
        
        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_RECORD)]
        public RTFENGINECOMLib.tagAdvRTFEngineTableColumnInfo[] ColumnInfo;
        
        public short DisplayedColumnsNo;
        
        public short FirstReusedColumnNo;
        
        public RTFENGINECOMLib.AdvRtfEngineRowSeparatorConstants RowSeparator;
        
        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string VirtualSeparator;
        
        public short SpecialStyleForNextLine;
        
        /// <summary>
        /// Embedded by value; the texture record holds only shorts and uints, so it aligns to four
        /// bytes inside this Pack=8 record.
        /// </summary>
        public RTFENGINECOMLib.tagAdvRTFEngineTextureInfo SpecialTexture;
        
        public RTFENGINECOMLib.AdvRtfEngineBorderStyleConstants SpecialBorderStyle;
        
        public short SpecialBorders;
        
        public RTFENGINECOMLib.AdvRtfEngineSubstitutionTypeConstants SubstType;
        
        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string SubstValue;
    }
    
    /// <summary>
    /// Layout under Pack=4: TexturePattern at 0, BackColorIndex at 2, BackColor at 4,
    /// FrontColorIndex at 8, then two padding bytes, FrontColor at 12 and ShadingPercent at 16. The
    /// size rounds to 20. With no strings or arrays, the record is blittable.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=4)]
    public struct tagAdvRTFEngineTextureInfo {
        
        public short TexturePattern;
        
        public short BackColorIndex;
        
        [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_COLOR")]
        public uint BackColor;
        
        public short FrontColorIndex;
        
        [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_COLOR")]
        public uint FrontColor;
        
        public short ShadingPercent;
    }
}
