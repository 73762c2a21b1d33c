// The type library names its records by typedef (AdvRTFEngineX); the records themselves are the tagAdvRTFEngineX structs.
global using AdvRTFEngineBorderInfo = RTFENGINECOMLib.tagAdvRTFEngineBorderInfo;
global using AdvRTFEngineCharacterProperties = RTFENGINECOMLib.tagAdvRTFEngineCharacterProperties;
global using AdvRTFEngineDocumentProperties = RTFENGINECOMLib.tagAdvRTFEngineDocumentProperties;
global using AdvRTFEngineImageDimensions = RTFENGINECOMLib.tagAdvRTFEngineImageDimensions;
global using AdvRTFEngineListProperties = RTFENGINECOMLib.tagAdvRTFEngineListProperties;
global using AdvRTFEngineLogFont = RTFENGINECOMLib.tagAdvRTFEngineLogFont;
global using AdvRTFEngineMarginInfo = RTFENGINECOMLib.tagAdvRTFEngineMarginInfo;
global using AdvRTFEnginePaperInfo = RTFENGINECOMLib.tagAdvRTFEnginePaperInfo;
global using AdvRTFEngineParagraphProperties = RTFENGINECOMLib.tagAdvRTFEngineParagraphProperties;
global using AdvRTFEngineSectionProperties = RTFENGINECOMLib.tagAdvRTFEngineSectionProperties;
global using AdvRTFEngineShapePosition = RTFENGINECOMLib.tagAdvRTFEngineShapePosition;
global using AdvRTFEngineShapeProperties = RTFENGINECOMLib.tagAdvRTFEngineShapeProperties;
global using AdvRTFEngineStyleSheet = RTFENGINECOMLib.tagAdvRTFEngineStyleSheet;
global using AdvRTFEngineTabInfo = RTFENGINECOMLib.tagAdvRTFEngineTabInfo;
global using AdvRTFEngineTableColumnInfo = RTFENGINECOMLib.tagAdvRTFEngineTableColumnInfo;
// A column's cells are table-cell records: the tagAdvRTFEngineTable struct (row, column, status, contents, style).
global using AdvRTFEngineTableCellInfo = RTFENGINECOMLib.tagAdvRTFEngineTable;

namespace RTFENGINECOMLib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Font record of the font table, laid out as the Win32 LOGFONTW it carries.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct tagAdvRTFEngineLogFont
    {
        public int lfHeight;
        public int lfWidth;
        public int lfEscapement;
        public int lfOrientation;
        public int lfWeight;
        public byte lfItalic;
        public byte lfUnderline;
        public byte lfStrikeOut;
        public byte lfCharSet;
        public byte lfOutPrecision;
        public byte lfClipPrecision;
        public byte lfQuality;
        public byte lfPitchAndFamily;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string lfFaceName;
    }

    /// <summary>
    /// The coclass interface: `new AdvRtfDocumentEngine()` activates AdvRtfDocumentEngineClass.
    /// </summary>
    [ComImport]
    [Guid("7B862B17-83E7-47BE-AC18-ED41433C7F69")]
    [CoClass(typeof(AdvRtfDocumentEngineClass))]
    public interface AdvRtfDocumentEngine : IAdvRtfDocumentEngine, IAdvRtfDocumentEngineEvent_Event
    {
    }

    /// <summary>
    /// The source interface's events as .NET events.
    /// </summary>
    [ComVisible(false)]
    [ComEventInterface(typeof(IAdvRtfDocumentEngineEvent), typeof(IAdvRtfDocumentEngineEvent_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface IAdvRtfDocumentEngineEvent_Event
    {
        event IAdvRtfDocumentEngineEvent_RTFEngineErrorEventHandler RTFEngineError;
    }

    /// <summary>
    /// Hooks handlers to the engine's connection point for IAdvRtfDocumentEngineEvent (DispId 1: RTFEngineError).
    /// </summary>
    internal sealed class IAdvRtfDocumentEngineEvent_EventProvider : IAdvRtfDocumentEngineEvent_Event
    {
        private readonly object m_rcw;

        public IAdvRtfDocumentEngineEvent_EventProvider(object rcw)
        {
            m_rcw = rcw;
        }

        public event IAdvRtfDocumentEngineEvent_RTFEngineErrorEventHandler RTFEngineError
        {
            add { ComEventsHelper.Combine(m_rcw, typeof(IAdvRtfDocumentEngineEvent).GUID, 1, value); }
            remove { ComEventsHelper.Remove(m_rcw, typeof(IAdvRtfDocumentEngineEvent).GUID, 1, value); }
        }
    }
}
